/*
 * Holds a string in memory as two XOR-masked copies and treats any mismatch between them as
 * tampering. The first copy uses a fixed mask and the second a random mask chosen per instance.
 * The getter unmasks both and returns the text only when they agree. Saving and loading go through
 * the base class, with an identity parser because the stored text is already a string.
 */
using System;
using System.Text;

public class AntiHackString : AntiHackBase<string>
{
    private const int XOR_KEY = 0x5B5B5B5B;
    private const string UNIQUE_DELIMITTER = "384W907";
    private string strValue;
    /// <summary>
    /// Seeded independently for each instance, so the second copy's bytes differ from one object to
    /// the next.
    /// </summary>
    private int dynamicXor = new System.Random().Next();

    public AntiHackString()
    {
    }

    public AntiHackString(string key)
        : base(key)
    {
    }

    public override string p_value
    {
        get 
        {
            if (strValue == null)
            {
                UnityEngine.Debug.LogWarning("returned null ,1");
                return null;
            }
            // An empty value is stored as the bare delimiter, which splits into zero parts, so it
            // reads back as null.
            string[] str_split = strValue.Split(new string[]{UNIQUE_DELIMITTER},StringSplitOptions.RemoveEmptyEntries);
            if (str_split.Length != 2)
            {
                UnityEngine.Debug.LogWarning("returned null ,2");
                return null;
            }
            string temp1, temp2;
            temp1 = CalcXor(str_split[0], XOR_KEY);
            temp2 = CalcXor(str_split[1], dynamicXor);

            // XOR with the same key undoes itself, so both halves decode to the original text
            // unless one of them was altered.
            if (temp1.Equals(temp2))
            {
                return temp1;
            }
            else
            {
                UnityEngine.Debug.LogWarning("returned null ,3");
                return null;
            }
        }
        set
        {
            if (value == null)
            {
                strValue = null;
            }
            else
            {
                string temp1 = CalcXor(value, XOR_KEY);
                string temp2 = CalcXor(value, dynamicXor);
                strValue = temp1 + UNIQUE_DELIMITTER + temp2;
            }
        }
    }

    public override void SaveToPrefs()
    {
        base.SaveToDisc();
    }

    public override void LoadFromPrefs()
    {
        base.LoadFromDisc(new ParserDelegate(ReturnString));
    }

    public string ReturnString(string str)
    {
        return str;
    }

    public string CalcXor(string str, int xorVal)
    {
        char[] val = str.ToCharArray();
        char[] res = new char[str.Length];
        // The int becomes four bytes in machine byte order, and each char is XORed with one of
        // them, cycling every four characters.
        byte[] key = BitConverter.GetBytes(xorVal);
        for (int i = 0; i < val.Length; i++)
        {
            res[i] = (char)(val[i] ^ key[i % key.Length]);
        }
        return new string(res);
    }
}
