/*
 * A singleton that, in Awakened, gives each configured record its own runtime copy of its original
 * material, so changes to a copy leave the original asset as it is. Lookups by MaterialCopyType
 * return the copy from the first matching record, or null when none matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MaterialsFactory : Singleton<MaterialsFactory>
{
    [SerializeField]
    private List<MaterialRecord> materials = new List<MaterialRecord>() { };

    protected override void Awakened()
    {
        base.Awakened();
        if (materials != null)
        {
            for (int i = 0; i < materials.Count; i++)
            {
                MaterialRecord item = materials[i];
                item.CreateNewInstance();
            }
        }
    }

    public Material GetMaterialInstance(MaterialCopyType type)
    {
        // Find returns the first record with this type, so any later duplicates are ignored.
        MaterialRecord res = materials.Find((x) => x.type == type);
        if (res != null)
        {
            return res.instance;
        }
        else
        {
            return null;
        }
    }

    public enum MaterialCopyType
    {
        UIGrayscale1,
        UIGrayscale2,
    }

    [Serializable]
    public class MaterialRecord
    {
        public MaterialCopyType type;
        public Material original;

        public Material instance { get; private set; }

        public void CreateNewInstance()
        {
            // Each call replaces any earlier copy with a fresh one made from original.
            instance = new Material(original);
        }
    }
}
