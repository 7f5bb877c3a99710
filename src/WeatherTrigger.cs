/*
 * On hit, switches fog on with the chosen color or off, then sets the skybox from skyboxEntry's
 * data when that data exists; these are the same steps as SceneConfig.InitConfig.
 */
using UnityEngine;

public class WeatherTrigger : TriggerObject 
{
    public bool             useFog;
    public Color            fogColor;

    public int              skyboxEntry;

    protected override void OnHit()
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
        if ( mgr == null || mgr.skyBoxData == null) return;

        SkyBoxDataEntry data = mgr.skyBoxData.GetData(skyboxEntry);
        if (data == null) return;

        RenderSettings.skybox = data.mat;
    }
}
