using System;
using UnityEngine;

public class GridGenerator : MonoBehaviour
{
    public static Action<int, int> OnGridGenerated = (a, b) => { };
}
