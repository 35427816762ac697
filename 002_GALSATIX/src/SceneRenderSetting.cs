/*
 * Converts the scene's global RenderSettings to and from text, with one 'name^value' line for each
 * of nineteen properties. Serialize writes them in a fixed order, and Deserialize recognises the
 * same nineteen names and applies whichever it finds. Colours go through Utils.ColorToString and
 * Utils.StringToColor, while numbers and enums go through ToString and then Convert or Enum.Parse.
 */
using System;
using UnityEngine;

public class SceneRenderSetting
{
    public static string SerializeSceneRenderSettingToString()
    {
        // The reader splits on '\n' and '^', so a value containing either character would not read
        // back as a single field.
        string desString = string.Empty;
        desString += "ambientEquatorColor^" + Utils.ColorToString(RenderSettings.ambientEquatorColor) + "\n";
        desString += "ambientGroundColor^" + Utils.ColorToString(RenderSettings.ambientGroundColor) + "\n";
        // Floats are formatted with the current culture, and Convert.ToSingle parses with the
        // current culture, so a string should be read back under the same culture it was written
        // in.
        desString += "ambientIntensity^" + RenderSettings.ambientIntensity.ToString() + "\n";
        desString += "ambientLight^" + Utils.ColorToString(RenderSettings.ambientLight) + "\n";
        // Enums are written by member name, which Enum.Parse reads back in Deserialize.
        desString += "ambientMode^" + RenderSettings.ambientMode.ToString() + "\n";
        desString += "ambientSkyColor^" + Utils.ColorToString(RenderSettings.ambientSkyColor) + "\n";
        desString += "defaultReflectionMode^" + RenderSettings.defaultReflectionMode.ToString() + "\n";
        desString += "defaultReflectionResolution^" + RenderSettings.defaultReflectionResolution.ToString() + "\n";
        desString += "flareFadeSpeed^" + RenderSettings.flareFadeSpeed.ToString() + "\n";
        desString += "flareStrength^" + RenderSettings.flareStrength.ToString() + "\n";

        // bool.ToString gives True or False, and Convert.ToBoolean accepts both.
        desString += "fog^" + RenderSettings.fog.ToString() + "\n";
        desString += "fogColor^" + Utils.ColorToString(RenderSettings.fogColor) + "\n";
        desString += "fogDensity^" + RenderSettings.fogDensity.ToString() + "\n";
        desString += "fogEndDistance^" + RenderSettings.fogEndDistance.ToString() + "\n";
        desString += "fogMode^" + RenderSettings.fogMode.ToString() + "\n";
        desString += "fogStartDistance^" + RenderSettings.fogStartDistance.ToString() + "\n";

        desString += "haloStrength^" + RenderSettings.haloStrength.ToString() + "\n";
        desString += "reflectionBounces^" + RenderSettings.reflectionBounces.ToString() + "\n";
        desString += "reflectionIntensity^" + RenderSettings.reflectionIntensity.ToString() + "\n";
        
        return desString;
    }

    /// <summary>
    /// Applies each line as soon as it is parsed, so a later line for the same name overrides an
    /// earlier one, and a property with no line keeps its current value.
    /// </summary>
    public static void DeserializeSceneRenderSetting(string serString)
    {
        string[] sectionList = ExtendString.SplitByChar(serString, '\n');
        foreach (var section in sectionList)
        {
            // Empty pieces, such as blank lines, are skipped.
            if (string.IsNullOrEmpty(section))
            {
                continue;
            }
            string[] sectionItems = ExtendString.SplitByChar(section, '^');
            // Lines that do not split into exactly two parts, for example a value containing
            // another '^', are ignored.
            if (!Utils.IsArrayNullOrEmpty<string>(sectionItems) && sectionItems.Length == 2)
            {
                string itemName = sectionItems[0];
                string itemValueString = sectionItems[1];
                // Names are matched case-sensitively; an unknown name falls to default and changes
                // nothing.
                switch (itemName)
                {
                    case "ambientEquatorColor":
                        {
                            RenderSettings.ambientEquatorColor = Utils.StringToColor(itemValueString);
                        }
                        break;
                    case "ambientGroundColor":
                        {
                            RenderSettings.ambientGroundColor = Utils.StringToColor(itemValueString);
                        }
                        break;
                    case "ambientIntensity":
                        {
                            // Convert.ToSingle throws FormatException on text that is not a
                            // number. The exception leaves the loop, so properties on later lines
                            // stay unchanged while earlier ones remain applied.
                            RenderSettings.ambientIntensity = Convert.ToSingle(itemValueString);
                        }
                        break;
                    case "ambientLight":
                        {
                            RenderSettings.ambientLight = Utils.StringToColor(itemValueString);
                        }
                        break;
                    case "ambientMode":
                        {
                            // Enum.Parse is case-sensitive here and throws ArgumentException for a
                            // name that is not a member, with the same effect on later lines.
                            RenderSettings.ambientMode = (UnityEngine.Rendering.AmbientMode)Enum.Parse(typeof(UnityEngine.Rendering.AmbientMode), itemValueString);
                        }
                        break;
                    case "ambientSkyColor":
                        {
                            RenderSettings.ambientSkyColor = Utils.StringToColor(itemValueString);
                        }
                        break;
                    case "defaultReflectionMode":
                        {
                            RenderSettings.defaultReflectionMode = (UnityEngine.Rendering.DefaultReflectionMode)Enum.Parse(typeof(UnityEngine.Rendering.DefaultReflectionMode), itemValueString);
                        }
                        break;
                    case "defaultReflectionResolution":
                        {
                            // Integer values must be whole numbers; text such as 128.0 makes
                            // Convert.ToInt32 throw.
                            RenderSettings.defaultReflectionResolution = Convert.ToInt32(itemValueString);
                        }
                        break;
                    case "flareFadeSpeed":
                        {
                            RenderSettings.flareFadeSpeed = Convert.ToSingle(itemValueString);
                        }
                        break;
                    case "flareStrength":
                        {
                            RenderSettings.flareStrength = Convert.ToSingle(itemValueString);
                        }
                        break;
                    case "fog":
                        {
                            RenderSettings.fog = Convert.ToBoolean(itemValueString);
                        }
                        break;
                    case "fogColor":
                        {
                            RenderSettings.fogColor = Utils.StringToColor(itemValueString);
                        }
                        break;
                    case "fogDensity":
                        {
                            RenderSettings.fogDensity = Convert.ToSingle(itemValueString);
                        }
                        break;
                    case "fogEndDistance":
                        {
                            RenderSettings.fogEndDistance = Convert.ToSingle(itemValueString);
                        }
                        break;
                    case "fogMode":
                        {
                            RenderSettings.fogMode = (FogMode)Enum.Parse(typeof(FogMode), itemValueString);
                        }
                        break;
                    case "fogStartDistance":
                        {
                            RenderSettings.fogStartDistance = Convert.ToSingle(itemValueString);
                        }
                        break;
                    case "haloStrength":
                        {
                            RenderSettings.haloStrength = Convert.ToSingle(itemValueString);
                        }
                        break;
                    case "reflectionBounces":
                        {
                            RenderSettings.reflectionBounces = Convert.ToInt32(itemValueString);
                        }
                        break;
                    case "reflectionIntensity":
                        {
                            RenderSettings.reflectionIntensity = Convert.ToSingle(itemValueString);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }

}
