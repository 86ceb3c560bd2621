using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Base class for AntiHack values.
/// </summary>
/// <typeparam name="T">Value type.</typeparam>
public abstract class AntiHackBase<T>
{
    /// <summary>
    /// Property through which get/set is being done
    /// </summary>
    public abstract T p_value { get; set; }

    /// <summary>
    /// Separates the two copies of the value inside the encrypted string.
    /// </summary>
    private const string DELIMITATOR = "|::AAA::|";
    private string m_key;

    /// <summary>
    /// Saves the current value to PlayerPrefs
    /// </summary>
    public abstract void SaveToPrefs();

    /// <summary>
    /// Loads the value from PlayerPrefs
    /// </summary>
    public abstract void LoadFromPrefs();

    /// <summary>
    /// The virtual setter runs here. C# runs derived field initialisers before this, so
    /// AntiHackString's random XOR value is already set.
    /// </summary>
    public AntiHackBase()
    {
        p_value = default(T);
    }
    
    public AntiHackBase(string key)
        : this()
    {
        this.m_key = key;
    }

    /// <summary>
    /// Saves to disc.
    /// </summary>
    protected void SaveToDisc()
    {
        if (m_key == null)
        {
            throw new NullReferenceException("Trying to Save prefs with non defined key");
        }

        SimpleAES aes = new SimpleAES();
		// The value is stored twice, and loading accepts it only if both decrypted halves match.
		string strVal = aes.Encrypt(p_value + DELIMITATOR + p_value);
        PlayerPrefs.SetString(m_key, strVal);
    }

    /// <summary>
    /// Delegate to convert string to type T
    /// </summary>
    /// <param name="val">String containing value</param>
    /// <returns>Value cast to <typeparamref name="T"/>></returns>
    public delegate T ParserDelegate(string val);

	/// <summary>
	/// Loads the from disc.
	/// </summary>
	/// <param name="ParserFunc">Parser func.</param>
	protected void LoadFromDisc(ParserDelegate ParserFunc)
	{
		if (m_key == null)
		{
			throw new NullReferenceException("Trying to load from prefs with non defined key");
		}

		SimpleAES aes = new SimpleAES();
        // The fallback of two bare delimiters marks a missing key and yields default(T) without
        // decrypting.
        string decrVal = PlayerPrefs.GetString(m_key, "|::AAA::||::AAA::|");
		if (decrVal.Equals("|::AAA::||::AAA::|"))
		{
            p_value = default(T);
		}
		else
		{
			string decrTrueVal = aes.Decrypt(decrVal);
			// RemoveEmptyEntries means an empty value comes back as fewer than two parts, so it
			// loads as default(T).
			string[] val = decrTrueVal.Split(new string[]{DELIMITATOR},StringSplitOptions.RemoveEmptyEntries);
			if (val.Length < 2 || !val[0].Equals(val[1]))
			{
				this.p_value = default(T);
				if (val.Length < 2)
				{
					Debug.LogError("CHEATER ");
				}
				else
				{
					Debug.LogError("CHEATER " + val[0] + "::" + val[1]);
				}
			}
			else
			{
				// Reached only when both halves are present and equal.
				p_value = ParserFunc(val[0]);
			}
		}
	}
}
