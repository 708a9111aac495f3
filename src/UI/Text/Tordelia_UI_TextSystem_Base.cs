/*
 * Finds which text component this object uses, legacy UI Text or TextMeshPro, and records it in
 * textboxType for other code to read through Get_TextboxType.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Tordelia.Engine;

namespace Tordelia.Framework.UI.Text
{
    public class Tordelia_UI_TextSystem_Base : Tordelia_MonoBehaviour
    {
        public Components component = new Components();

        [System.Serializable]
        public class Components
        {
            [Tooltip("Text box.")]
            public UnityEngine.UI.Text textBox;

            [Tooltip("TMPro text box.")]
            public TextMeshProUGUI tmproTextBox;
        }

        [System.Serializable]
        public enum TextboxType { Legacy = 0, TMPro = 1 }
        public TextboxType textboxType;

        public TextboxType Get_TextboxType()
        {
            return textboxType;
        }
        protected override void Init()
        {
            base.Init();

            // Lookup runs only when neither field is set and checks legacy Text first, so an
            // object carrying both gets the legacy one.
            if (component.textBox == null && component.tmproTextBox == null &&
            GetComponent<UnityEngine.UI.Text>() != null)
            {
                component.textBox = GetComponent<UnityEngine.UI.Text>();
            }

            else if (component.textBox == null && component.tmproTextBox == null &&
            GetComponent<TextMeshProUGUI>() != null) { component.tmproTextBox = GetComponent<TextMeshProUGUI>(); }

            if(component.textBox != null) textboxType = TextboxType.Legacy;
            // Runs after the legacy check, so TMPro wins when both are assigned; with neither,
            // textboxType keeps its serialized value.
            if(component.tmproTextBox != null) textboxType = TextboxType.TMPro;
        }
    }
}
