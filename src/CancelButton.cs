/*
 * Selects the attached Button when the configured input button, Cancel by default, is pressed,
 * making it the selected UI element.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class CancelButton : MonoBehaviour
{
    private Button button;
    [SerializeField] private string input = "Cancel";

    private void Start()
    {
        button = GetComponent<Button>();
    }

    private void Update()
    {
        if (Input.GetButtonDown(input))
        {
            button.Select();
        }
    }
}
