// Stand-in for the Unity packages the scripts use: uGUI (UnityEngine.UI), TextMeshPro (TMPro), Cinemachine, AI
// navigation (UnityEngine.AI) and the post-processing stack's GraphicsUtils (UnityEngine.PostProcessing).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        /// <summary>Makes this the selected control, as Unity's EventSystem would.</summary>
        public void Select() => Host.selected = this;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Image : Behaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour
    {
        public string text { get; set; } = "";
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : UnityEngine.UI.Selectable
    {
        int selectedIndex;
        public List<string> options = new List<string>();
        /// <summary>What the closed dropdown shows.</summary>
        public string caption { get; private set; } = "";
        public int value
        {
            get => selectedIndex;
            set
            {
                selectedIndex = Math.Clamp(value, 0, Math.Max(0, options.Count - 1));
                RefreshShownValue();
            }
        }
        /// <summary>
        /// Only the list is emptied here. TMP_Dropdown's ClearOptions also resets the value to 0
        /// and refreshes the caption, so in this stub the old value and caption stay until value is
        /// set again.
        /// </summary>
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> options) => this.options.AddRange(options);
        public void RefreshShownValue() => caption = options.Count > 0 ? options[selectedIndex] : "";
    }
}

namespace Cinemachine
{
    using UnityEngine;

    public class CinemachineVirtualCameraBase : Behaviour
    {
        public Transform Follow { get; set; }
        public Transform LookAt { get; set; }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase { }

    public class CinemachineClearShot : CinemachineVirtualCameraBase { }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination { get; set; }
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}

namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj != null) Object.Destroy(obj);
        }
    }
}
