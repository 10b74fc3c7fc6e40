// Stand-in for NGUI's UIInput (project-modified: numberOnly, isRaidUi, effectLabel): a text field shown through a UILabel.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

    /// <summary>
    /// Longest text kept; 0 means no limit.
    /// </summary>
    public int maxChars = 0;

    /// <summary>
    /// Only the digits 0-9 are kept.
    /// </summary>
    public bool numberOnly = false;

    /// <summary>
    /// Raid window input: each change shows the stamina needed (5 per run) on effectLabel.
    /// </summary>
    public bool isRaidUi = false;
    public UILabel effectLabel;

    public string caratChar = "|";

    string mText = "";
    string mDefaultText = "";
    bool mDoInit = true;
    bool mSelected = false;

    /// <summary>
    /// The typed text, filtered by numberOnly and cut to maxChars.
    /// </summary>
    public virtual string text
    {
        get
        {
            if (mDoInit) Init();
            return mText;
        }
        set
        {
            if (mDoInit) Init();
            mText = Filter(value);
            UpdateLabel();
        }
    }

    /// <summary>
    /// Finds the label (a child when none is set) and takes its text as the default shown while
    /// the input is empty.
    /// </summary>
    protected void Init()
    {
        if (!mDoInit) return;
        mDoInit = false;
        if (label == null) label = GetComponentInChildren<UILabel>();
        if (label != null)
        {
            mDefaultText = label.text;
            label.supportEncoding = false;
        }
    }

    void Start()
    {
        Init();
    }

    string Filter(string value)
    {
        if (string.IsNullOrEmpty(value)) return "";
        if (numberOnly)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in value)
            {
                if (c >= '0' && c <= '9') sb.Append(c);
            }
            value = sb.ToString();
        }
        if (maxChars > 0 && value.Length > maxChars) value = value.Substring(0, maxChars);
        return value;
    }

    void UpdateLabel()
    {
        if (label != null)
        {
            string shown = mText;
            if (mSelected) shown = mText + caratChar;
            else if (string.IsNullOrEmpty(mText)) shown = mDefaultText;
            label.text = shown;
        }

        if (isRaidUi && effectLabel != null)
        {
            int runs = 0;
            int.TryParse(mText, out runs);
            effectLabel.text = "[0e9800]需要体力" + (runs * 5) + "点[-]";
        }
    }

    void OnSelect(bool isSelected)
    {
        if (mDoInit) Init();
        if (mSelected == isSelected) return;
        mSelected = isSelected;
        // Editing starts from what the label shows, which callers may have set directly.
        if (isSelected && label != null) mText = (label.text == mDefaultText) ? "" : Filter(label.text);
        UpdateLabel();
    }

    /// <summary>
    /// Typed characters: backspace removes the last one, Enter ends the editing (no script here
    /// takes a submit message).
    /// </summary>
    void OnInput(string input)
    {
        if (!mSelected || !enabled || string.IsNullOrEmpty(input)) return;

        string result = mText;
        foreach (char c in input)
        {
            if (c == '\b')
            {
                if (result.Length > 0) result = result.Substring(0, result.Length - 1);
            }
            else if (c == '\r' || c == '\n')
            {
                mText = Filter(result);
                OnSelect(false);
                return;
            }
            else if (c >= ' ')
            {
                result += c;
            }
        }
        mText = Filter(result);
        UpdateLabel();
    }
}
