/*
 * Carries a flag's name and value to flag listeners, with one field for each supported type. Only
 * the field that matches the value's type is set, and the others keep their defaults.
 */
using System;

/* =============================
 * FLAG EVENT ARGS
 * used for invoking Flag events 
 * for updating dictionaries between
 * Dialogue and World
 * =============================*/

public class FlagEventArgs : EventArgs
{
    public string Name;
    public string s_Value;
    public int i_Value;
    public bool b_Value;

    public FlagEventArgs(string name, object value)
    {
        Name = name;
        // Checks the exact runtime type. For example, a boxed 5 sets i_Value to 5 and leaves
        // s_Value null and b_Value false. Any other type sets no value field.
        if (value.GetType() == typeof(string))
            s_Value = value as string;
        else if (value.GetType() == typeof(int))
            i_Value = (int)value;
        else if (value.GetType() == typeof(bool))
            b_Value = (bool)value;
    }

    public FlagEventArgs(string name, string value)
    {
        Name = name;
        s_Value = value;
    }

    public FlagEventArgs(string name, int value)
    {
        Name = name;
        i_Value = value;
    }

    public FlagEventArgs(string name, bool value)
    {
        Name = name;
        b_Value = value;
    }
}
