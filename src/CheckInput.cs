using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// Checks the text of the login screen input it sits on when the input loses focus (Landing sends
/// OnSubmit, or OnSubmit2 for a mail address) and shows the matching hint when it is not valid.
/// </summary>
public class CheckInput : MonoBehaviour
{
    public enum InputType
    {
        Normal,
        Mail
    }

    private const int MinLength = 6;

    public InputType inputType;

    public InputType GetInputType()
    {
        return inputType;
    }

    /// <summary>
    /// Account and password fields need at least six characters (text 8).
    /// </summary>
    public void OnSubmit()
    {
        string text = GetComponent<UIInput>().value;
        if (text.Length > 0 && text.Length < MinLength)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("8"));
        }
    }

    /// <summary>
    /// Mail address fields must hold a well-formed address (text 33).
    /// </summary>
    public void OnSubmit2()
    {
        string text = GetComponent<UIInput>().value;
        if (!Regex.IsMatch(text, @"^[\w.+-]+@[\w-]+(\.[\w-]+)+$"))
        {
            Message.ShowMessage(GameLangrage.GetCharactor("33"));
        }
    }
}
