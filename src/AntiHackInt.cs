/*
 * Stores an int as two XOR-masked copies joined by a delimiter, one masked with a fixed key and
 * one with a per-instance random key. Reading unmasks both and returns 0 unless they agree.
 */
using UnityEngine;
using System;

public class AntiHackInt : AntiHackBase<int>
{
	/// <summary>
	/// Drawn fresh for each instance, so the second copy's encoding differs between instances.
	/// </summary>
	int dynamicXor = new System.Random().Next();

	private const int XOR_KEY = 1532713819; //DO Not TOUCH!
    private const string UNIQUE_DELIMITER = "384W907";

    string m_strValue;

    // Constructors
    public AntiHackInt()
    { }

    public AntiHackInt(string key) : base(key)
    { }

    public override int p_value
    {
        get
        {
            if(m_strValue == null)
            {
                Debug.LogWarning("returned 0,1");
                return 0;
            }
			
			// The delimiter contains a letter, so it cannot occur inside the text of either int.
			string[] parts = m_strValue.Split(new string[] { UNIQUE_DELIMITER }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length != 2) {
				Debug.LogWarning("returned 0,31");
				return 0;
			}
			
			int part1 = int.Parse(parts[0]);
			int part2 = int.Parse(parts[1]);
			
			part1 = part1 ^ XOR_KEY;
			part2 = part2 ^ dynamicXor;

			// For value 5, the setter stores 5^XOR_KEY and 5^dynamicXor, and both unmask to 5. Any
			// edit to either copy breaks this match.
			if(part1 == part2)
			{
				return part1;
			} else {
				Debug.LogWarning("returned 0,2");
				return 0;
			}
        }

        set
        {
			int part1 = value ^ XOR_KEY;
			int part2 = value ^ dynamicXor;
			
			m_strValue = part1 + UNIQUE_DELIMITER + part2;
        }
    }
	
    #region OVERRIDE

    public override void SaveToPrefs()
    {
        SaveToDisc();
    }

    public override void LoadFromPrefs()
    {
		LoadFromDisc(int.Parse);
    }

    #endregion
}
