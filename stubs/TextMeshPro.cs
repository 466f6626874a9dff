// Stand-in for TextMesh Pro (TMPro): a text component that prints its text when it changes.
// Not TextMesh Pro's code.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        MidlineLeft,
        MidlineRight
    }

    public class TextMeshProUGUI : Behaviour
    {
        string value = string.Empty;
        public Color color { get; set; } = Color.white;
        public TextAlignmentOptions alignment { get; set; }

        public string text
        {
            get { return value; }
            set
            {
                if (this.value == value)
                    return;
                this.value = value;
                Engine.Print("text " + gameObject.name + " = " + value);
            }
        }
    }
}
