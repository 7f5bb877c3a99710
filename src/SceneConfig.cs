/*
 * Applies per-scene render settings: fog is switched on with the chosen color or switched off,
 * then the skybox material is taken from the skybox data for skyboxEntry.
 */
using UnityEngine;

public class SceneConfig : MonoBehaviour 
{
    public bool             useFog;
    public Color            fogColor;

    public int              skyboxEntry;

    public void InitConfig()
    {
        if (useFog)
        {
            RenderSettings.fogColor = fogColor;
            RenderSettings.fog = true;
        }
        else
        {
            RenderSettings.fog = false;
        }
        
        DataManager mgr = DataManager.instance;
        // Fog is set even when skybox data is unavailable; in that case the skybox stays as it
        // was.
        if ( mgr == null || mgr.skyBoxData == null) return;

        SkyBoxDataEntry data = mgr.skyBoxData.GetData(skyboxEntry);
        if (data == null) return;
        
        RenderSettings.skybox = data.mat;
    }
}
