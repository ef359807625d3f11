// Stand-in for NGUI's UIInput: a text field whose value shows on its label and runs onChange / onSubmit.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        AutoCorrect,
        Password,
    }

    public enum Validation
    {
        None,
        Integer,
        Float,
        Alphanumeric,
        Username,
        Name,
    }

    public enum KeyboardType
    {
        Default,
        ASCIICapable,
        NumbersAndPunctuation,
        URL,
        NumberPad,
        PhonePad,
        NamePhonePad,
        EmailAddress,
    }

    public UILabel label;
    public InputType inputType;
    public KeyboardType keyboardType;
    public Validation validation;
    // 0 = no limit.
    public int characterLimit;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mValue = "";
    [SerializeField] string mDefaultText = "";

    // Shown on the label while the value is empty.
    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value;
            UpdateLabel();
        }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (value == mValue) return;
            mValue = value;
            UpdateLabel();
            EventDelegate.Execute(onChange);
        }
    }

    // The label shows the value: the one set, else the first one below, else a child "Label" made for it.
    void Awake()
    {
        if (label != null) return;
        UILabel[] labels = GetComponentsInChildren<UILabel>(true);
        if (labels.Length > 0) label = labels[0];
        else
        {
            GameObject go = new GameObject("Label");
            go.transform.parent = transform;
            label = go.AddComponent<UILabel>();
        }
        UpdateLabel();
    }

    void UpdateLabel()
    {
        if (label == null) return;
        if (string.IsNullOrEmpty(mValue)) label.text = mDefaultText;
        else if (inputType == InputType.Password) label.text = new string('*', mValue.Length);
        else label.text = mValue;
    }

    // Typed text as the field accepts it: characters the validation refuses are dropped, then the limit applies.
    public string Validate(string text)
    {
        if (text == null) return "";
        StringBuilder sb = new StringBuilder();
        foreach (char ch in text)
        {
            if (characterLimit > 0 && sb.Length >= characterLimit) break;
            bool ok;
            switch (validation)
            {
                case Validation.Integer:
                    ok = (ch >= '0' && ch <= '9') || (ch == '-' && sb.Length == 0);
                    break;
                case Validation.Float:
                    ok = (ch >= '0' && ch <= '9') || (ch == '-' && sb.Length == 0) || (ch == '.' && sb.ToString().IndexOf('.') < 0);
                    break;
                case Validation.Alphanumeric:
                case Validation.Username:
                    ok = char.IsLetterOrDigit(ch);
                    break;
                case Validation.Name:
                    ok = char.IsLetter(ch) || ch == ' ' || ch == '\'';
                    break;
                default:
                    ok = true;
                    break;
            }
            if (ok) sb.Append(ch);
        }
        return sb.ToString();
    }

    // Enter: the value is submitted.
    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }
}
