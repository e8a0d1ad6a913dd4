/*
 * Binds one editor control to a single field of a data object through reflection. Init shows a
 * toggle for bool fields, otherwise a text field limited to decimal or integer entry for float and
 * int, filled with the current value. Edits are written back with FieldInfo.SetValue, then the
 * static InputFieldChange event is raised. Init must run before either change handler, since both
 * use the stored field, data and type name.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class UIInputField : MonoBehaviour {
    public delegate void InputFieldAction();
    public static event InputFieldAction InputFieldChange;
    public Text titleText;
    public InputField inputField;
    public Toggle inputToggle;

    private FieldInfo fieldInfo;
    private object data;
    private string type;

	public void Init(FieldInfo fieldInfo, object data)
    {
        this.fieldInfo = fieldInfo;
        this.data = data;
        // The full type name is stored here, and both change handlers switch on this same string.
        this.type = fieldInfo.FieldType.FullName;
        titleText.text = fieldInfo.Name;
        if (type == "System.Boolean")
        {
            inputToggle.isOn = (bool)fieldInfo.GetValue(data);
            inputField.gameObject.SetActive(false);
        }
        else
        {
            switch (type) {
                case "System.Single":
                    inputField.contentType = InputField.ContentType.DecimalNumber;
                    break;
                case "System.Int32":
                    inputField.contentType = InputField.ContentType.IntegerNumber;
                    break;
                default:
                    inputField.contentType = InputField.ContentType.Standard;
                    break;
            }

            inputField.text = fieldInfo.GetValue(data).ToString();
            inputToggle.gameObject.SetActive(false);
        }
    }

    public void OnValueChanged()
    {
        switch (type)
        {
            case "System.Single":
                // A leading dot gets a 0 in front, so typing .5 becomes 0.5 in the field before
                // parsing.
                if(inputField.text.Length > 0 && inputField.text.Substring(0, 1) == ".") {
                    inputField.text = "0" + inputField.text;
                }
                float f;
                // Text that does not parse, such as an empty field or a lone minus sign, leaves
                // the field's current value unchanged.
                if (float.TryParse(inputField.text, out f))
                {
                    fieldInfo.SetValue(data, f);
                }
                break;
            case "System.Int32":
                int i;
                if (int.TryParse(inputField.text, out i))
                {
                    fieldInfo.SetValue(data, i);
                }
                break;
            default:
                fieldInfo.SetValue(data, inputField.text);
                break;
        }


        // The event is raised even when parsing failed and nothing was written.
        InputFieldChange();
    }

    public void OnToggleChanged()
    {
        fieldInfo.SetValue(data, inputToggle.isOn);
        InputFieldChange();
    }

}
