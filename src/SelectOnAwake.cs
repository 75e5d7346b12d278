/*
 * Selects this object's Selectable on Awake, so UI navigation starts on it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Selectable))]
public class SelectOnAwake : MonoBehaviour
{
    Selectable selectable;
    void Awake()
    {
        selectable = GetComponent<Selectable>();
        selectable.Select();
    }
}
