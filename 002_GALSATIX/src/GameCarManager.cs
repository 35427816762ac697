/*
 * Builds one mesh-combined car for each non-observer character of the current match, spreading the
 * work over successive AddCar calls in batches sized by device memory. Each AddCar call advances a
 * character index, and CreateCars decides whether the pending range from _lastCharacterIndex to
 * _characterIndex is built now. CreateCarByCharacterIndex builds each car and records it in a
 * dictionary keyed by character. checkCarRes reports whether every recorded car has finished
 * loading, and Clear destroys all cars and resets the indices for the next match.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Describes one resource to load; which of its fields are filled depends on LoaderType.
/// </summary>
public class GameCarLoaderItem
{
    public string Path = string.Empty;
    public int LODIndex;
    public string LODGroupID = string.Empty;
    public string LODID = string.Empty;
    public string ID = string.Empty;
    public Transform AttachedTransform;
    public eGameCarLoaderType LoaderType;
    ~GameCarLoaderItem()
    {
        AttachedTransform = null;
    }
}


public static class GameCarManager
{
    public static GameCarItem PlayerCarItem = null;
    public static int CreateStepFor_1G = 2;
    private static int CreateStepFor_512M = 1;
    private static Dictionary<Character, GameCarItem> _inGamingCarDictionary = new Dictionary<Character, GameCarItem>();
    private static int _characterIndex = 0;
    private static int _lastCharacterIndex = 0;
    /// <summary>
    /// Expected once per character, in order. With step 2 and 5 characters, the second call builds
    /// characters 0 and 1, the fourth builds 2 and 3, and the fifth builds 4 because it is the
    /// last.
    /// </summary>
    public static void AddCar()
    {
        if (CreateCars())
        {
            GameCarItem._CallGC_Count = 0;
            for (int i = _lastCharacterIndex; i <= _characterIndex; i++)
            {
                CreateCarByCharacterIndex(i);
            }
            _characterIndex++;
            // Moving _lastCharacterIndex past the built range keeps the next batch from building
            // these characters again.
            _lastCharacterIndex = _characterIndex;
        } else
        {
            _characterIndex++;
        }
    }

 

    // Create By Data...
    public static void CreateCarByCharacterIndex(int characterIndex)
    {
        try
        {
            InGamingControl inGamingControl = ControlManager.GetControl<InGamingControl>();
            string strEnvTexName = inGamingControl._initMatch.levelInfoData._strCarEnvTexture;
            Character character = inGamingControl.GetCarByIndex(characterIndex);
            if (!character.IsObserver())
            {
                GameCarItem carItem = GameCarItem.CreateMeshCombinedCar(strEnvTexName, character.GetAllNeedResID(false), !character.IsAICar());
                character.mGameCarItem = carItem;
                carItem.HideSwiftShadow();

                // Keeps the car alive across scene loads; Clear destroys it explicitly.
                UnityEngine.Object.DontDestroyOnLoad(carItem.CarRoot.gameObject);
                // Add throws if the character is already present; the catch logs it together with
                // the index.
                _inGamingCarDictionary.Add(character, carItem);
            }
        }
        catch (Exception e)
        {
            CAppLogPrint.logicAnomalyFormatToNet(e, "Create Car With Character Index: {0} Error!", new object[] { characterIndex });
        }
    }

    public static bool checkCarRes()
    {
        if (_inGamingCarDictionary == null) return true;
        foreach (KeyValuePair<Character, GameCarItem> kvp in _inGamingCarDictionary)
        {
            if (!kvp.Value.bisLoadCarFinish) return false;
        }
        return true;
    }

    public static GameCarItem GetCarItemByCharacter(Character character)
    {
        try
        {
            // A character with no entry throws, which is logged, and null is returned.
            return _inGamingCarDictionary[character];
        }
        catch (Exception e)
        {
            CAppLogPrint.logicAnomalyFormatToNet(e, "Get Car Item By Character Error!");
        }
        return null;
    }
    public static void Clear()
    {
        PlayerCarItem = null;
        Utils.ClearCameraBuffer(SingletonManagers.InGameMainCamera);
        foreach (KeyValuePair<Character, GameCarItem> kvp in _inGamingCarDictionary)
        {
            if (null != kvp.Value && null != kvp.Value.CarRoot)
            {
                Utils.SafeDestroyGameObject(kvp.Value.CarRoot.gameObject);
                kvp.Value.Clear();
                kvp.Value.Dispose();
            }
        }
        // Entries with a null item or root are not disposed, but they are removed here as well.
        _inGamingCarDictionary.Clear();
        // Without this reset, the next match's AddCar calls would not start at index zero.
        ResetIndex();
    }
    public static void ResetIndex()
    {
        _characterIndex = 0;
        _lastCharacterIndex = 0;
    }
    public static bool CreateCars()
    {
        InGamingControl inGamingControl = ControlManager.GetControl<InGamingControl>();
        int count = inGamingControl.GetCharacterCount();
        // systemMemorySize is in megabytes. From 1800 up, all cars are built on the last
        // character's call.
        if (SystemInfo.systemMemorySize >= 1800)
        {
            return _characterIndex == count - 1;
        }
        else if (SystemInfo.systemMemorySize >= 900)
        {
            return ((_characterIndex + 1) % CreateStepFor_1G == 0) || (_characterIndex == count - 1);
        }
        else
        {
            return ((_characterIndex + 1) % CreateStepFor_512M == 0) || (_characterIndex == count - 1);
        }
    }
}
