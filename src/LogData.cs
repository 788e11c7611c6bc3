/*
 * Holds one log message and its stack trace, and draws both as black 30-size labels.
 */
using UnityEngine;

public class logdata
{
    public string output = "";
    public string stack = "";
    
    public static logdata Init(string o, string s)
    {
        logdata a = new logdata();
        a.output = o; a.stack = s;
        return a;
    }

    /// <summary>
    /// Uses GUILayout, so it must be called from inside an OnGUI pass.
    /// </summary>
    public void Show()
    {
        GUIStyle st = new GUIStyle();
        st.fontSize = 30;
        st.normal.textColor = Color.black;
        GUILayout.Label(output,st);             
        GUILayout.Label(stack, st);
    }
}
