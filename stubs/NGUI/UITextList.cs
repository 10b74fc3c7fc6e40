// Stand-in for NGUI's UITextList: keeps the last lines added and shows them, one per line, in a label.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
    /// <summary>
    /// Label showing the lines; the first child label when none is set.
    /// </summary>
    public UILabel textLabel;
    public int maxEntries = 50;

    List<string> mParagraphs = new List<string>();

    /// <summary>
    /// Appends a line, dropping the oldest beyond maxEntries, and refreshes the label.
    /// </summary>
    public void Add(string text)
    {
        if (text == null) text = "";
        mParagraphs.Add(text);
        while (maxEntries > 0 && mParagraphs.Count > maxEntries) mParagraphs.RemoveAt(0);

        if (textLabel == null) textLabel = GetComponentInChildren<UILabel>();
        if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs);
    }
}
