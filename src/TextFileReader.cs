/*
 * Parses a text asset from Resources into a dictionary of speaker keys and lines, which
 * SceneSpeech reads. ReadFile splits the text on newlines. A line with no leading space and some
 * content becomes a key with all whitespace removed, and a line indented by exactly two spaces
 * becomes a value. Keys and values are then paired by position, and a repeated key gets a number
 * appended so every entry is kept. In multi-line mode every key receives the whole text, with all
 * values joined by spaces.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

public class TextFileReader{
  
    TextAsset textInfo;
    bool multiLineText;
    public Dictionary<string, string> fileData = new Dictionary<string, string>();

    public TextFileReader(string fileName, bool text)
    {
        multiLineText = text;
        // Loads by path relative to a Resources folder; the as cast yields null when the asset is
        // not a TextAsset.
        textInfo = Resources.Load(fileName) as TextAsset;
    }

	void Awake () {
        ReadFile();
	}
	
	void Start () {
	
	}

    void Update () {
	
	}

    /// <summary>
    /// Returns "LessonMaterial" as soon as a '&amp;' is found in the line, otherwise "Nothing".
    /// </summary>
    string CheckLineType(string line)
    {
        string lineType = "Nothing";
      

        for(int i = 0; i < line.Length;i++)
        {
            switch (line[i])
            {
                case '&':
                    lineType = "LessonMaterial";
                    break;
            }
            if (lineType != "Nothing")
            {
                break;
            }

        }
        return lineType;
    }

    /// <summary>
    /// Returns the line length capped at 54: an 80-character line gives 54, and a 20-character line
    /// gives 20.
    /// </summary>
    int CountCharacters(string line)
    {
        int count = 0;
        int numOfChars = 0;
        for(int i = 0; i<line.Length;i++)
        {
            if(count == 54)
            {
                break;
            }
            count++;
            numOfChars++;
        }
        return numOfChars;
    }

    public void ReadFile()
    {

        // Splitting on '\n' alone leaves a trailing '\r' on CRLF text; the key regex and the
        // single-line value regex remove it.
        string[] lines = textInfo.text.Split('\n');

        string currentKey = string.Empty;
        string temp = string.Empty;


        List<string> keys = new List<string>();
        List<string> values = new List<string>();


        for (int i = 0; i < lines.Length; i++)
        {

            //if text is delimited with zero spaces; a blank line is neither key nor value
            if (lines[i].Length - lines[i].TrimStart(' ').Length == 0 && lines[i].Trim().Length > 0)//no spaces
            {
                // Strips tabs, newlines, carriage returns and spaces, so "Teacher \r" becomes
                // "Teacher".
                currentKey = Regex.Replace(lines[i], @"\t|\n|\r| ", "");
                keys.Add(currentKey);

            }
            else if (lines[i].Length - lines[i].TrimStart(' ').Length == 2)
            {

                // Lines indented by one space, or by three or more, are neither keys nor values
                // and are dropped.
                if (!multiLineText)
                {
                    temp = Regex.Replace(lines[i], @"\t|\n|\r|", "");

                }
                else
                {
                    // Multi-line text keeps its line as written.
                    temp = lines[i];
                }
              
                

                temp = temp.TrimStart(' ');



                // Values are paired with keys by index, not by which key they followed, so
                // single-line mode needs exactly one value line per key, in the same order.
                values.Add(temp);
            }



        }
        //pre data
        currentKey = string.Empty;
        for (int i = 0; i < keys.Count; i++)
        {
           
                // A repeat takes the number of existing keys that contain it, then steps past any
                // number already used. A second "Teacher" becomes "Teacher1" and a third
                // "Teacher2", and SceneSpeech's Contains checks still match both.
                if (fileData.ContainsKey(keys[i]))
                {
                    int maxInstance = 0;
                    foreach (string key in fileData.Keys)
                    {
                        if (key.Contains(keys[i]))
                        {
                            maxInstance++;
                        }
                    }
                    // A count already taken by another key is stepped past.
                    while (fileData.ContainsKey(keys[i] + maxInstance.ToString()))
                    {
                        maxInstance++;
                    }
                    keys[i] = keys[i] + maxInstance.ToString();
                }
            
            if (!multiLineText)
            {
                fileData.Add(keys[i], values[i]);
            }
            else
            {
                // Every key gets the same joined text, which starts with a space: values "Hi" and
                // "there" give " Hi there".
                string allText = string.Empty;
                foreach(string sentence in values)
                {
                    allText += " " + sentence;
                }
                fileData.Add(keys[i], allText);
            }

        }

    }
}
