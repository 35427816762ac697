 
/// <summary>
/// Scene switch parameters extended with UI and preload asset lists plus extra arguments.
/// </summary>
public class SceneSwitchingItem : SwitchingSceneParam
{
    public System.Collections.Generic.List<LoadingAssetConfig> UIAssetList;
    public System.Collections.Generic.List<LoadingAssetConfig> PreAssetList;
    public object[] args;
}
