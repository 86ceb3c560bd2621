/*
 * Static helpers for a Unity project: device id, raw string and byte conversion, random picks,
 * list and GameObject handling, alpha setters, screen-ratio checks, time scaling, BinaryFormatter
 * serialization with Base64 text, and extension methods for Transform, Vector2, Vector3 and
 * weighted random choice. CommonMethodsVisual reads pixels back from a RenderTexture and blurs a
 * texture with three box-blur passes whose widths approximate a Gaussian. CustomTexture2D edits a
 * copy of a texture's pixels in memory and writes them back only when Apply is called. DBs loads
 * ScriptableObject databases from Resources under "DBs/" on first use and keeps them in static
 * caches. Shared state is limited to the System.Random below, the DB caches and each
 * CustomTexture2D's pixel array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;

/// <summary>
/// All members are static. Deriving from MonoBehaviour lets RemoveListWithDestroyObjects call
/// Destroy without a class prefix.
/// </summary>
public class CommonMethods : MonoBehaviour
{
    public static string GetUserID()
    {
        return DeviceIdentifier.generateDeviceUniqueIdentifier(false);
    }

    /// <summary>
    /// Copies the raw UTF-16 code units, two bytes per char, in the machine's byte order with no
    /// encoding step. For example, "AB" gives 4 bytes.
    /// </summary>
    public static byte[] GetBytes(string str)
    {
        byte[] bytes = new byte[str.Length * sizeof(char)];
        System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }

    /// <summary>
    /// Reverses GetBytes. The char count is rounded up, so 3 bytes give 2 chars and the last char
    /// holds only the single trailing byte.
    /// </summary>
    public static string GetString(byte[] bytes)
    {
        char[] chars = new char[Mathf.CeilToInt(bytes.Length / 2f)];
        System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
        return new string(chars);
    }

    /// <summary>
    /// Created once and shared by every RandomString call, so calls made close together do not
    /// repeat each other's seed.
    /// </summary>
    private static readonly System.Random random = new System.Random();

    /// <summary>
    /// Each character is drawn on its own from 25 letters (A to Z without O), plus the digits 1 to
    /// 9 when numberIncluded is set, giving 34 symbols. A length of 0 returns an empty string.
    /// </summary>
    public static string RandomString(int length, bool numberIncluded = true)
    {
        string stringEnglish = "ABCDEFGHIJKLMNPQRSTUVWXYZ";
        const string stringNumbers = "123456789";
        if (numberIncluded)
        {
            stringEnglish += stringNumbers;
        }
        // Repeat yields the alphabet once per output character, and Select picks one random
        // character from each copy.
        return new string(Enumerable.Repeat(stringEnglish, length)
          .Select(s => s[random.Next(s.Length)]).ToArray());
    }

    /// <summary>
    /// Needs the object to have a parent transform; on a root object transform.parent is null.
    /// </summary>
    public static void ActivateObjectParent(MonoBehaviour _object, bool state)
    {
        _object.transform.parent.gameObject.SetActive(state);
    }

    /// <summary>
    /// Uses activeInHierarchy, so it also returns false when the parent is active but one of its
    /// own ancestors is not.
    /// </summary>
    public static bool IsParentActive(MonoBehaviour _object)
    {
        return _object.transform.parent.gameObject.activeInHierarchy;
    }

    public static void AddArrayToList<T>(List<T> list, T[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            list.Add(array[i]);
        }
    }

    public static Color GetColorWithAlpha(Color color, float alpha)
    {
        Color NewColor = color;
        NewColor.a = alpha;
        return NewColor;
    }

    public static List<GameObject> FindChildrenWithTag(GameObject parent, string tag)
    {
        List<GameObject> children = new List<GameObject>();
        // GetComponentsInChildren includes the parent's own Transform and by default skips
        // inactive children, so the parent can match the tag and inactive objects never do.
        Transform[] kids = parent.GetComponentsInChildren<Transform>();
        foreach (Transform kiddo in kids)
            if (kiddo.tag == tag) children.Add(kiddo.gameObject);
        return children;
    }

    /// <summary>
    /// Keeps every element of a, duplicates included, then appends only those elements of b not
    /// already in the result. For example, [1,1,2] and [2,3,3] give [1,1,2,3]. Contains makes this
    /// a linear scan for each element of b.
    /// </summary>
    public static List<T> MergeLists<T>(List<T> a, List<T> b)
    {
        List<T> result = new List<T>(a);
        foreach (T element in b)
        {
            if (!result.Contains(element))
            {
                result.Add(element);
            }
        }
        return result;
    }

    /// <summary>
    /// Destroys every object and empties the list. It returns null in every case, so writing list =
    /// RemoveListWithDestroyObjects(list) also drops the reference. Unity carries out Destroy at
    /// the end of the frame, so the objects still exist until then.
    /// </summary>
    public static List<GameObject> RemoveListWithDestroyObjects(List<GameObject> list)
    {
        if (list != null)
        {
            foreach (GameObject go in list)
            {
                Destroy(go);
            }
            list.Clear();
        }
        return null;
    }

    /// <summary>
    /// Moves an element within the same list and returns that same instance. For example, [A,B,C,D]
    /// moved from 0 to 2 becomes [B,C,D] after the removal and then [B,C,A,D]. toIndex is read
    /// after the removal, and any index at or past the new end appends.
    /// </summary>
    public static List<T> MoveElement<T>(List<T> list, int fromIndex, int toIndex)
    {
        if (list != null)
        {
            T temp = list[fromIndex];
            list.RemoveAt(fromIndex);

            if (list.Count <= toIndex)
            {
                list.Add(temp);
            }
            else
            {
                list.Insert(toIndex, temp);
            }

            return list;
        }
        return null;
    }

    /// <summary>
    /// Does nothing when the list is null or index is at or past the end.
    /// </summary>
    public static void RemoveAndDestroy(List<GameObject> list, int index)
    {
        if (list != null && list.Count > index)
        {
            GameObject.Destroy(list[index]);
            list.RemoveAt(index);
        }
    }

    public static void SetAlphaToSpriteRenderer(SpriteRenderer spriteRenderer, float alpha)
    {
        Color col = spriteRenderer.color;
        col.a = alpha;
        spriteRenderer.color = col;
    }

    /// <summary>
    /// Reading .material gives this renderer its own material instance, so only this renderer
    /// changes.
    /// </summary>
    public static void SetAlphaToMaterial(MeshRenderer meshRenderer, float alpha, string propName)
    {
        Color col = meshRenderer.material.GetColor(propName);
        col.a = alpha;
        meshRenderer.material.SetColor(propName, col);
    }

    /// <summary>
    /// sharedMaterial is the material asset itself, so every renderer using it changes too.
    /// </summary>
    public static void SetAlphaToSharedMaterial(MeshRenderer meshRenderer, float alpha, string propName)
    {
        Color col = meshRenderer.sharedMaterial.GetColor(propName);
        col.a = alpha;
        meshRenderer.sharedMaterial.SetColor(propName, col);
    }

    public static void SetAlphaToImage(Image image, float alpha)
    {
        Color col = image.color;
        col.a = alpha;
        image.color = col;
    }

    public static void SetActiveArray(GameObject[] array, bool value)
    {
        foreach (GameObject obj in array)
        {
            obj.SetActive(value);
        }
    }

    /// <summary>
    /// Values within ±0.001 count as zero, because Mathf.Sign returns 1 for 0. For example, -0.0005
    /// gives 0 and -0.2 gives -1.
    /// </summary>
    public static float GetSignNotZero(float value)
    {
        if (Mathf.Abs(value) > 0.001f)
        {
            return Mathf.Sign(value);
        }
        return 0f;
    }

    /// <summary>
    /// Snaps to the nearest multiple of precision: 7.3 with 0.5 gives 14.6, which rounds to 15,
    /// giving 7.5. Mathf.Round sends .5 to the even integer, so 7.25 gives 14.5, then 14, then 7.
    /// </summary>
    public static float Round(float value, float precision)
    {
        float result = value / precision;
        result = Mathf.Round(result);
        result *= precision;
        return result;
    }

    /// <summary>
    /// Keeps the leading characters of the decimal text and zeroes the rest, truncating rather than
    /// rounding. For example, 45678 with 2 gives "45" plus "000", which is 45000. A minus sign
    /// counts as one kept character: -4567 with 2 gives -400.
    /// </summary>
    public static int GetSignificantNumber(int value, int significantNumbersCount)
    {
        string valueStr = value.ToString();
        string resultStr = string.Empty;
        if (valueStr.Length <= significantNumbersCount)
        {
            return value;
        }

        resultStr = valueStr.Substring(0, significantNumbersCount);

        for (int i = significantNumbersCount; i < valueStr.Length; i++)
        {
            resultStr += '0';
        }

        return int.Parse(resultStr);
    }

    public static bool IsPortrait()
    {
        return Screen.height > Screen.width;
    }

    /// <summary>
    /// True when height/width is 2 or more, with Approximately absorbing float error. For example,
    /// 1080×2160 gives exactly 2.
    /// </summary>
    public static bool Is2_1Ratio()
    {
        float Ratio = (float)Screen.height / Screen.width;
        bool ratioEquals = Mathf.Approximately(Ratio, 2f);

        return ratioEquals || Ratio > 2f;
    }

    /// <summary>
    /// Places the screen's height/width ratio on a linear scale: 0 at 16:9 and 1 at 4:3, in either
    /// orientation. Portrait 1080×1920 gives (1.7778-1.7778)/0.4444 = 0. Landscape 1024×768 gives
    /// (0.5625-0.75)/(0.5625-0.75) = 1. The result is not clamped, so a 2:1 portrait screen gives
    /// (1.7778-2)/0.4444 ≈ -0.5.
    /// </summary>
    public static float GetRatioFactor()
    {
        float ratioFactor = 0;

        // Height / Width
        float needMaxRatio = 1;
        float needMinRatio = 1;
        if (IsPortrait())
        {
            needMaxRatio = 1920f / 1080f;
            needMinRatio = 1024f / 768f;
        }
        else
        {
            needMaxRatio = 1080f / 1920f;
            needMinRatio = 768f / 1024f;
        }

        float Hscreen = Screen.height;
        float HscreenFor1 = Hscreen / Screen.width;

        float deltaRatio = needMaxRatio - needMinRatio;
        float myRatioSub = needMaxRatio - HscreenFor1;

        ratioFactor = myRatioSub / deltaRatio;
        return ratioFactor;
    }

    /// <summary>
    /// Returns -1 or 1
    /// </summary>
    /// <returns></returns>
    public static int GetRandomSign()
    {
        float val = UnityEngine.Random.value;

        // A value of exactly 0.5 falls into -1.
        return val > 0.5f ? 1 : -1;
    }

    // speed fixed to X is the same on all levels
    public static float OffsetFromNearestXMultiple(float X, float value)
    {
        // Distance to the nearest multiple of X. With X=10, 23 gives 3, and 27 gives 7, which is
        // over 5, so 3. C# % keeps the sign of value, so -3 gives -3.
        float offset = value % X;

        if (offset > X / 2f)
            offset = X - offset;

        return offset;
    }

    /// <summary>
    /// waitTime for 1 second
    /// </summary>
    /// <param name="waitTime"></param>
    /// <returns></returns>
    public static IEnumerator WaitForUnscaledSeconds(float waitTime)
    {
        // Progress advances by real frame time divided by waitTime, so the wait lasts about
        // waitTime real seconds whatever Time.timeScale is. It ends on the first frame after t
        // passes 1, and yield return 0 waits one frame.
        float t = 0f;
        while (t <= 1.0f)
        {
            t += Time.unscaledDeltaTime / waitTime;
            yield return 0;
        }
    }

    public static void SetTimeScaleSmoothed(float value)
    {
        // 0.02 is Unity's default fixed step. Scaling it keeps the number of physics steps per
        // real second constant; for example, a value of 0.5 gives 0.01.
        Time.timeScale = value;
        //! update fixedTime for  avoiding bug at low & high timeScale
        Time.fixedDeltaTime = 0.02F * value;
    }

    /// <summary>
    /// System.Version compares numerically part by part, so "1.10" is higher than "1.2". Equal
    /// versions return false. An omitted part ranks below 0, so "1.2.0" is higher than "1.2".
    /// Strings that are not 2 to 4 numeric parts make the constructor throw.
    /// </summary>
    public static bool IsFirstVersionHigherThanSecond(string first, string second)
    {
        Version A = new Version(first);
        Version B = new Version(second);

        var r = A.CompareTo(B);
        if (r > 0)
            return true;
        return false;
    }

    public static string GetRandomNickname()
    {
        string[] adjectives = { "Fast", "Red", "Ultra", "Angry", "Quick", "Smooth", "Turbo", "Furious", "Lucky", "Diesel", "Brute", "Magic", "Little", "Fat", "Big", "Hard" };
        string[] names = { "Racer", "Drifter", "Guy", "Thief", "Buddy", "Bandit", "Bullet", "Smoke", "Devil", "Clutch", "Apex", "Snake", "Viper", "Bolt", "Duster", "Engine" };

        // 16 adjectives times 16 names, followed by an integer from 10 to 998, because the integer
        // Range excludes its max. An example is "TurboViper57".
        return adjectives.RandomElement() + names.RandomElement() + UnityEngine.Random.Range(10, 999);
    }

    public static DateTime ReadIndependentDate(string date)
    {
        // Passes an explicit format provider, so parsing does not use the current thread's
        // culture.
        return DateTime.Parse(date, CommonGetters.IndependentCultureInfo);
    }

    /// <summary>
    /// Fills rows from y=0, the bottom row in Unity, with pixel index h*width + w. Extra colors are
    /// ignored and missing ones become white. For example, 2×2 with 3 colors puts p0 at (0,0), p1
    /// at (1,0), p2 at (0,1) and white at (1,1).
    /// </summary>
    public static Texture2D GenerateTextureFromPixles(List<Color> pixels, int width, int height)
    {
        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false, false);

        int count = 0;
        int h;
        for (h = 0; h < height; h++)
        {
            int w;
            for (w = 0; w < width; w++)
            {
                if (count < pixels.Count)
                {
                    texture.SetPixel(w, h, pixels[count]);
                }
                else
                {
                    texture.SetPixel(w, h, Color.white);
                }
                count++;
            }
        }

        //! Apply all SetPixel calls
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// BinaryFormatter only accepts types marked [Serializable], along with everything they
    /// reference.
    /// </summary>
    public static byte[] SerializeToBytes<T>(T toSerialize)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        formatter.Serialize(stream, toSerialize);
        return stream.ToArray();
    }

    public static T DeserializeFromBytes<T>(byte[] stream)
    {
        T result;
        BinaryFormatter formatter = new BinaryFormatter();
        using (MemoryStream memoryStream = new MemoryStream(stream))
        {
            // Deserialize returns object, and Convert.ChangeType turns it into T before the stream
            // is disposed.
            result = (T)Convert.ChangeType(formatter.Deserialize(memoryStream), typeof(T));
        }
        return result;
    }

    public static string BytesToString(byte[] bytes)
    {
        return Convert.ToBase64String(bytes);
    }

    public static byte[] StringToBytes(string data)
    {
        return Convert.FromBase64String(data);
    }

    /// <summary>
    /// Base64 turns the binary form into text that DeserializeFromString can read back to an equal
    /// object graph.
    /// </summary>
    public static string SerializeToString<T>(T toSerialize)
    {
        byte[] dataBytes = SerializeToBytes(toSerialize);

        return BytesToString(dataBytes);
    }

    public static T DeserializeFromString<T>(string baseEncodedStream) where T : class
    {
        var bytes = Convert.FromBase64String(baseEncodedStream);
        return DeserializeFromBytes<T>(bytes);
    }

    public static bool RandomBool(float trueProbability)
    {
        // Float Range includes both ends. A trueProbability of 0.3 gives true on about 30% of
        // calls, and 0 or less never gives true.
        float value = UnityEngine.Random.Range(0f, 1f);
        if (value < trueProbability) return true;

        return false;
    }

    // utf16 to chars decoder
    public static string DecodeUTF16(string input)
    {
        // Matches a literal backslash, an uppercase U and 8 characters, reads those as a hex code
        // point, and swaps in its text. For example, \U00000041 becomes "A". Code points above
        // U+FFFF become a surrogate pair of two chars.
        return Regex.Replace(input,
            @"\\U(?<Value>[a-zA-Z0-9]{8})",
            m => char.ConvertFromUtf32(int.Parse(m.Groups["Value"].Value, System.Globalization.NumberStyles.HexNumber)));
    }

    public static string GetPriceAsStringWith99(int price)
    {
        // Shows one less than price with ".99" added, so 5 gives "4.99".
        return string.Format("{0}.99", price - 1);
    }

    public static bool IsNewUser()
    {
        // True when no install time is stored or fewer than 2 minutes have passed since it. The
        // time is measured against DateTime.UtcNow.
        if(DeviceData.HasValueInstallTime)
        {
            if(( DateTime.UtcNow - DeviceData.InstallTime ).TotalMinutes < 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }
}

/// <summary>
/// The integer Unity Random.Range excludes its max, so each index falls in [0, Count). An empty
/// collection has no valid index, and indexing it throws.
/// </summary>
public static class RandomExtensions
{
    public static T RandomElement<T>(this T[] list)
    {
        int index = UnityEngine.Random.Range(0, list.Length);
        return list[index];
    }

    /// <summary>
    /// The System.Random overloads let a seeded generator give repeatable picks that do not touch
    /// Unity's global random state.
    /// </summary>
    public static T RandomElement<T>(this T[] list, System.Random random)
    {
        int index = random.Next(0, list.Length);
        return list[index];
    }

    public static T RandomElement<T>(this List<T> list)
    {
        int index = UnityEngine.Random.Range(0, list.Count);
        return list[index];
    }

    public static T RandomElement<T>(this List<T> list, System.Random random)
    {
        int index = random.Next(0, list.Count);
        return list[index];
    }

    /// <summary>
    /// Draws again while the pick equals elementToExclude. With a single element, the loop stops
    /// after one draw and returns that element even if it is the excluded one.
    /// </summary>
    public static T RandomElementExcluding<T>(this List<T> list, T elementToExclude)
    {
        T randomElement;
        do
        {
            randomElement = list.RandomElement<T>();
        } while (list.Count > 1 && randomElement.Equals(elementToExclude));

        return randomElement;
    }

    /// <summary>
    /// Weights only need to be non-negative; they need not sum to 1. With weights 1 and 3, the
    /// total is 4, and a point of 2.5 fails the first threshold (1) but passes the second (1+3=4),
    /// so the second object is chosen. An empty list gives total 0, skips the loop, logs an error
    /// and returns default.
    /// </summary>
    public static T RandomWithProbability<T>(this List<ObjectWithProbability<T>> probabilities)
    {
        // 1. Calculate the sum of all the probability in the probability array.
        float total = 0;
        foreach (ObjectWithProbability<T> elem in probabilities)
        {
            total += elem.probability;
        }

        // 2. Generate a Random number between 0 and the sum.
        float randomPoint = UnityEngine.Random.Range(0f, total);
        
        float editMinValueForThreshold = 0;
        for (int i = 0; i < probabilities.Count; i++)
        {
            // Using <= catches a point equal to total, which the inclusive float Range can
            // produce.
            if (randomPoint <= (editMinValueForThreshold + probabilities[i].probability))
            {
                return probabilities[i].targetObject;
            }
            editMinValueForThreshold += probabilities[i].probability;
        }

        Debug.LogError("RandomIndex exception");
        return default;
    }
}

/// <summary>
/// Pairs an object with its relative weight for RandomWithProbability.
/// </summary>
public class ObjectWithProbability<T>
{
    public T targetObject;
    public float probability;

    public ObjectWithProbability(T targetObject, float probability)
    {
        this.targetObject = targetObject;
        this.probability = probability;
    }
}

public static class TransformExt
{
    //--------------------------------position------------------------------//

    public static void SetPositionX(this Transform transform, float x)
    {
        // position is a struct-returning property, so one component cannot be assigned directly.
        // The whole vector is rebuilt in world space.
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }

    public static void SetPositionY(this Transform transform, float y)
    {
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }

    public static void SetPositionZ(this Transform transform, float z)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, z);
    }
}

/// <summary>
/// Vectors are passed by value, so every method returns a new vector and leaves the caller's value
/// unchanged.
/// </summary>
public static class Vector2Ext
{
    //! Change components
    public static Vector2 WithIntValues(this Vector2 vector)
    {
        // Mathf.Round sends .5 to the even integer, so (2.5, 3.5) gives (2, 4).
        return new Vector2(Mathf.Round(vector.x), Mathf.Round(vector.y));
    }

    public static Vector2 ChangeX(this Vector2 vector, float x)
    {
        return new Vector2(x, vector.y);
    }

    public static Vector2 ChangeY(this Vector2 vector, float y)
    {
        return new Vector2(vector.x, y);
    }

    public static Vector2 MultiplyX(this Vector2 vector, float x)
    {
        return new Vector2(vector.x * x, vector.y);
    }

    public static Vector2 MultiplyY(this Vector2 vector, float y)
    {
        return new Vector2(vector.x, vector.y * y);
    }

    public static Vector2 Multiply(this Vector2 vector, Vector2 other)
    {
        return new Vector2(vector.x * other.x, vector.y * other.y);
    }

    public static Vector2 AddX(this Vector2 vector, float x)
    {
        return new Vector2(vector.x + x, vector.y);
    }

    public static Vector2 AddY(this Vector2 vector, float y)
    {
        return new Vector2(vector.x, vector.y + y);
    }

    public static bool Approximately(this Vector2 vector, Vector2 second)
    {
        return Mathf.Approximately(vector.x, second.x) && Mathf.Approximately(vector.y, second.y);
    }

    public static Vector2 Abs(this Vector2 vector)
    {
        // Only the local copy changes here, and that copy is the one returned.
        vector.x = Mathf.Abs(vector.x);
        vector.y = Mathf.Abs(vector.y);
        return vector;
    }

    //! generate direction from float
    public static Vector2 Direction2DFromAngle(float angle)
    {
        // Mathf.Cos and Mathf.Sin take radians, so 0 gives (1,0) and Mathf.PI/2 gives (0,1). The
        // result is unit length.
        Vector2 res;
        res.x = Mathf.Cos(angle);
        res.y = Mathf.Sin(angle);
        return res;
    }

    public static Vector2 Vector2FromFloat(float value)
    {
        return new Vector2(value, value);
    }
}

public static class Vector3Ext
{
    //! convert
    public static Vector3 WithIntValues(this Vector3 vector)
    {
        // Same rounding as the Vector2 version, applied to all three components.
        return new Vector3(Mathf.Round(vector.x), Mathf.Round(vector.y), Mathf.Round(vector.z));
    }

    //! Change components
    public static Vector3 ChangeX(this Vector3 vector, float x)
    {
        return new Vector3(x, vector.y, vector.z);
    }

    public static Vector3 ChangeY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, y, vector.z);
    }

    public static Vector3 ChangeZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, z);
    }

    public static Vector3 MultiplyX(this Vector3 vector, float x)
    {
        return new Vector3(vector.x * x, vector.y, vector.z);
    }

    public static Vector3 MultiplyY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, vector.y * y, vector.z);
    }

    public static Vector3 MultiplyZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, vector.z * z);
    }

    public static Vector3 Multiply(this Vector3 vector, Vector3 other)
    {
        return new Vector3(vector.x * other.x, vector.y * other.y, vector.z * other.z);
    }

    public static Vector3 AddX(this Vector3 vector, float x)
    {
        return new Vector3(vector.x + x, vector.y, vector.z);
    }

    public static Vector3 AddY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, vector.y + y, vector.z);
    }

    public static Vector3 AddZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, vector.z + z);
    }

    public static bool Approximately(this Vector3 vector, Vector3 second)
    {
        return Mathf.Approximately(vector.x, second.x) && Mathf.Approximately(vector.y, second.y) && Mathf.Approximately(vector.z, second.z);
    }

    public static Vector3 Abs(this Vector3 vector)
    {
        vector.x = Mathf.Abs(vector.x);
        vector.y = Mathf.Abs(vector.y);
        vector.z = Mathf.Abs(vector.z);
        return vector;
    }

    public static Vector3 Vector3FromFloat(float value)
    {
        return new Vector3(value, value, value);
    }
}

public class CommonMethodsVisual
{
    static public Texture2D GetTexture2D(RenderTexture renderTexture)
    {
        // ReadPixels reads from whatever RenderTexture is active, so the target is made active and
        // the previous one is restored afterwards.
        RenderTexture currenRT = RenderTexture.active;
        RenderTexture.active = renderTexture;

        Texture2D texture2D = new Texture2D(renderTexture.width, renderTexture.height);
        texture2D.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
        texture2D.Apply();

        RenderTexture.active = currenRT;

        return texture2D;
    }

    // ! box blur implementation from stack overflow
    public static Texture2D Blur(Texture2D texture, int blurSize)
    {
        // Three box passes approximate a Gaussian with sigma = blurSize. The data moves back and
        // forth between result and buffer, and the final pass lands in buffer. The input texture
        // itself is overwritten and returned.
        int[] boxes = BoxesForGauss(blurSize, 3);
        int h = texture.height;
        int w = texture.width;
        Color[] result = texture.GetPixels();
        Color[] buffer = new Color[w * h];

        // Each box width is odd, so (width-1)/2 is its radius.
        BoxBlur(result, buffer, w, h, (boxes[0] - 1) / 2);
        BoxBlur(buffer, result, w, h, (boxes[1] - 1) / 2);
        BoxBlur(result, buffer, w, h, (boxes[2] - 1) / 2);

        texture.SetPixels(buffer);
        texture.Apply();

        return texture;
    }

    /// <summary>
    /// Returns n odd box widths whose combined variance is close to sigma squared. For sigma 2 and
    /// n 3, wIdeal = sqrt(17) ≈ 4.12, which floors to 4, becomes 3 as the odd width, and gives 5 as
    /// the upper width. mIdeal = (48-27-36-9)/(-16) = 1.5, which rounds to 2, giving [3,3,5].
    /// </summary>
    static int[] BoxesForGauss(float sigma, int n)
    {
        float wIdeal = Mathf.Sqrt((12 * sigma * sigma / n) + 1f);  // Ideal averaging filter width 
        int wl = (int)Mathf.Floor(wIdeal);
        if (wl % 2 == 0) wl--;
        int wu = wl + 2;

        float mIdeal = (12 * sigma * sigma - n * wl * wl - 4 * n * wl - 3 * n) / (-4 * wl - 4);
        float m = Mathf.Round(mIdeal);

        int[] result = new int[n];
        for (int i = 0; i < n; ++i)
        {
            result[i] = (i < m ? wl : wu);
        }

        return result;
    }

    /// <summary>
    /// Copies the source into the target as a starting point, blurs rows from the target back into
    /// the source, then blurs columns from the source into the target. The result ends in tcl, and
    /// scl is left holding the row-blurred data.
    /// </summary>
    static void BoxBlur(Color[] scl, Color[] tcl, int w, int h, int r)
    {
        for (int i = 0; i < scl.Length; i++)
        {
            tcl[i].r = scl[i].r;
            tcl[i].g = scl[i].g;
            tcl[i].b = scl[i].b;
            tcl[i].a = scl[i].a;
        }

        BoxBlurH(tcl, scl, w, h, r);
        BoxBlurT(scl, tcl, w, h, r);
    }

    static void BoxBlurH(Color[] scl, Color[] tcl, int w, int h, int r)
    {
        // Running-sum blur along each row: each step adds the pixel entering on the right and
        // subtracts the one leaving on the left. Pixels past either edge count as copies of the
        // first (fv) or last (lv) pixel. With r=1, val starts as 2·p0; adding p1-p0 gives
        // p0+p0+p1, the window for pixel 0, and then adding p2-p0 gives p0+p1+p2.
        float iarr = 1f / (r + r + 1);
        for (int i = 0; i < h; ++i)
        {
            int ti = i * w, li = ti, ri = ti + r;
            Color fv = scl[ti], lv = scl[ti + w - 1], val = (r + 1) * fv;

            for (int j = 0; j < r; ++j)
            {
                val += scl[ti + j];
            }
            for (int j = 0; j <= r; ++j)
            {
                val += scl[ri++] - fv;
                tcl[ti++] = val * iarr;
            }

            for (int j = r + 1; j < w - r; ++j)
            {
                val += scl[ri++] - scl[li++];
                tcl[ti++] = val * iarr;
            }

            for (int j = w - r; j < w; ++j)
            {
                val += lv - scl[li++];
                tcl[ti++] = val * iarr;
            }
        }
    }

    static void BoxBlurT(Color[] scl, Color[] tcl, int w, int h, int r)
    {
        // Same running-sum blur as BoxBlurH, but down each column, stepping w entries at a time.
        // Edges are clamped to the column's bottom (fv) and top (lv) pixel.
        float iarr = 1f / (r + r + 1);
        for (int i = 0; i < w; ++i)
        {
            int ti = i, li = ti, ri = ti + r * w;
            Color fv = scl[ti], lv = scl[ti + w * (h - 1)], val = (r + 1) * fv;

            for (int j = 0; j < r; ++j)
            {
                val += scl[ti + j * w];
            }
            for (int j = 0; j <= r; ++j)
            {
                val += scl[ri] - fv;
                tcl[ti] = val * iarr;
                ri += w;
                ti += w;
            }

            for (int j = r + 1; j < h - r; ++j)
            {
                val += scl[ri] - scl[li];
                tcl[ti] = val * iarr;
                li += w;
                ri += w;
                ti += w;
            }
            for (int j = h - r; j < h; ++j)
            {
                val += lv - scl[li];
                tcl[ti] = val * iarr;
                li += w;
                ti += w;
            }
        }
    }
}


/// <summary>
/// Holds a copy of the texture's pixels in GetPixels order, left to right and bottom to top,
/// addressed as y*Width + x. Writes change only this array until Apply uploads it, and Refresh
/// replaces the array, dropping any edits not yet applied.
/// </summary>
public class CustomTexture2D
{
    private Texture2D texture2D;
    private Color[] pixels;

    public CustomTexture2D(Texture2D texture2D)
    {
        this.texture2D = texture2D;
        pixels = texture2D.GetPixels();
    }

    public CustomTexture2D(int width, int height)
    {
        texture2D = new Texture2D(width, height, TextureFormat.RGBA32, false);
        pixels = texture2D.GetPixels();
    }

    public CustomTexture2D(IntVector2 size)
    {
        texture2D = new Texture2D(size.x, size.y, TextureFormat.RGBA32, false);
        pixels = texture2D.GetPixels();
    }

    public int Width { get { return texture2D.width; } }
    public int Height { get { return texture2D.height; } }

    public void Apply()
    {
        texture2D.SetPixels(pixels);
        texture2D.Apply();
    }

    public void Refresh()
    {
        pixels = texture2D.GetPixels();
    }

    /// <summary>
    /// The indexers and setters do not call Contains, so callers check bounds themselves.
    /// </summary>
    public bool Contains(IntVector2 id)
    {
        return id.x >= 0 && id.x < Width && id.y >= 0 && id.y < Height;
    }

    public Texture2D AsTexture2D()
    {
        return texture2D;
    }

    //Indexer
    public Color this[int id]
    {
        get { return pixels[id]; }
        set { SetColor(id, value); }
    }

    //Indexer
    public Color this[int x, int y]
    {
        get { return pixels[y * Width + x]; }
        set { SetColor(x, y, value); }
    }

    //Indexer
    public Color this[IntVector2 id]
    {
        get { return pixels[id.y * Width + id.x]; }
        set { SetColor(id, value); }
    }

    public void SetColor(IntVector2 id, Color color)  
    {
        SetColor(id.y * Width + id.x, color); 
    }

    public void SetColor(int x, int y, Color color)
    {
        SetColor(y * Width + x, color);
    }

    public void SetColor(int id, Color color)
    {
        pixels[id] = color;
    }

    public void SetRGB(IntVector2 id, Color color)
    {
        SetRGB(id.y * Width + id.x, color);
    }

    public void SetRGB(int x, int y, Color color)
    {
        SetRGB(y * Width + x, color);
    }

    public void SetRGB(int id, Color color)
    {
        pixels[id] = pixels[id].ChangeRGB(color);
    }

    public void SetChannelValue(IntVector2 id, Color colorValue, string channel)
    {
        SetChannelValue(id.y * Width + id.x, colorValue, channel);
    }

    public void SetChannelValue(int x, int y, Color colorValue, string channel)
    {
        SetChannelValue(y * Width + x, colorValue, channel);
    }

    /// <summary>
    /// Takes the component of colorValue that matches the channel and writes it into that same
    /// channel. For example, Color.red with "G" writes 0 into G.
    /// </summary>
    public void SetChannelValue(int id, Color colorValue, string channel)
    {
        if (IsRChannel(channel))
        {
            SetChannelValue(id, colorValue.r, channel);
        }
        else if(IsGChannel(channel))
        {
            SetChannelValue(id, colorValue.g, channel);
        }
        else if (IsBChannel(channel))
        {
            SetChannelValue(id, colorValue.b, channel);
        }
        else if (IsAChannel(channel))
        {
            SetChannelValue(id, colorValue.a, channel);
        }
        else
        {
            throw new Exception(string.Format("Bad Channel : '{0}'", channel));
        }
    }

    public void SetChannelValue(IntVector2 id, int colorValue, string channel)
    {
        // Both arguments are ints here, so this call goes to the int-index, int-value overload.
        SetChannelValue(id.y * Width + id.x, colorValue, channel);
    }

    public void SetChannelValue(int x, int y, int colorValue, string channel)
    {
        SetChannelValue(y * Width + x, colorValue.AsColor0_1(), channel);
    }

    public void SetChannelValue(int id, int colorValue, string channel)
    {
        SetChannelValue(id, colorValue.AsColor0_1(), channel);
    }

    public void SetChannelValue(IntVector2 id, float colorValue, string channel)
    {
        SetChannelValue(id.y * Width + id.x, colorValue, channel);
    }

    public void SetChannelValue(int x, int y, float colorValue, string channel)
    {
        SetChannelValue(y * Width + x, colorValue, channel);
    }

    public void SetChannelValue(int id, float colorValue, string channel)
    {
        // Channel names are compared in upper case, so "r", "Red" and "RED" all select red. Any
        // other name throws.
        if (IsRChannel(channel))
        {
            pixels[id] = pixels[id].ChangeR(colorValue);
        }
        else if (IsGChannel(channel))
        {
            pixels[id] = pixels[id].ChangeG(colorValue);
        }
        else if (IsBChannel(channel))
        {
            pixels[id] = pixels[id].ChangeB(colorValue);
        }
        else if (IsAChannel(channel))
        {
            pixels[id] = pixels[id].ChangeA(colorValue);
        }
        else
        {
            throw new Exception(string.Format("Bad Channel : '{0}'", channel));
        }
    }

    private bool IsRChannel(string channel)
    {
        return channel.ToUpper() == "R" || channel.ToUpper() == "RED";
    }

    private bool IsGChannel(string channel)
    {
        return channel.ToUpper() == "G" || channel.ToUpper() == "GREEN";
    }

    private bool IsBChannel(string channel)
    {
        return channel.ToUpper() == "B" || channel.ToUpper() == "BLUE";
    }

    private bool IsAChannel(string channel)
    {
        return channel.ToUpper() == "A" || channel.ToUpper() == "ALPHA";
    }

    /// <summary>
    /// Returns the wrapped texture as it stands, so pixel edits show only after Apply.
    /// </summary>
    public static implicit operator Texture2D(CustomTexture2D customTexture2D)
    {
        return customTexture2D.texture2D;
    }
}

/// <summary>
/// Serves the project's ScriptableObject databases through typed static properties.
/// </summary>
public class DBs : MonoBehaviour
{
    //! All DBs should be singles for storage where is main data per project
    public static class SingleCashedDB<T> where T : ScriptableObject
    {
        private static T dbInstance;

        public static T Get
        {
            get
            {
                if (dbInstance == null)
                {
                    // The path uses the type's full name, so a type in a namespace needs that
                    // namespace in its asset path. A failed load leaves the field null, and the
                    // next Get tries again.
                    dbInstance = Resources.Load<T>("DBs/" + typeof(T).ToString());
                }
                return dbInstance;
            }
        }
    }

    //! DB for different cashed instances. 
    //! Create instance for each key.
    public class MultiCashedDB<T> where T : ScriptableObject
    {
        /// <summary>
        /// A separate static dictionary exists for each T. Get("X") on a type named InAppDB loads
        /// "DBs/InAppDBX" once per suffix. A null load result is stored as well and returned from
        /// then on.
        /// </summary>
        private static Dictionary<string, T> dbInstances = new Dictionary<string, T>();

        public static T Get(string keySuffix)
        {
            if (!dbInstances.ContainsKey(keySuffix))
            {
                dbInstances.Add(keySuffix, Resources.Load<T>("DBs/" + typeof(T).ToString() + keySuffix));
            }
            return dbInstances[keySuffix];
        }
    }

    /// <summary>
    /// Each property goes through SingleCashedDB, so the first access loads the asset and later
    /// accesses reuse it.
    /// </summary>
    public static ArtDB ArtDB { get { return SingleCashedDB<ArtDB>.Get; } }
    public static BuildSettingsDB BuildSettingsDB { get { return SingleCashedDB<BuildSettingsDB>.Get; } }
    public static OffersFactory OffersFactory { get { return SingleCashedDB<OffersFactory>.Get; } }
    public static InAppDB InAppDB { get { return SingleCashedDB<InAppDB>.Get; } }
    public static CommonVisual CommonVisual { get { return SingleCashedDB<CommonVisual>.Get; } }
}
