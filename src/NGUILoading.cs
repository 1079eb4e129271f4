/*
 * Runs a looping bar at a random speed and eases a slider toward overall load progress, which is
 * split into halves when resource downloads are needed.
 */
using UnityEngine;

public class NGUILoading : MonoBehaviour
{
    public NGUIProgressBar bar;
    public NGUISlider slider;
    public float smooth = 1f;

    private float targetValue;
    private float sm;

    void Start()
    {
        GameTotalDataManager.processer += GameTotalDataManager_processer;
        sm = smooth * Random.Range(1f, 10f);
        ZipInfo.SetPath();
        ZipInfo.CheckZipFile();
    }

    private void GameTotalDataManager_processer(float value)
    {
        // With downloads pending, data-load progress fills only the first half: 0.8 becomes 0.4.
        if (!ZipInfo.bNeedDownloadResCfg && !ZipInfo.bNeedDownloadResData)
        {
            targetValue = value;
        }
        else
        {
            targetValue = value * 0.5f;
        }
    }
 
    void Update()
    {
        if (ZipInfo.bNeedDownloadResData && ZipInfo.bDownloading)
        {
            if (targetValue > 0.49f)
            {
                // Once the first half is done, the second half follows the download: download
                // progress 0.6 gives 0.8.
                targetValue = 0.5f + (ZipInfo.www.progress * 0.5f);
            }
        }
        if (bar.value >= 1f)
        {
            // Each time the bar fills, it restarts at zero with a new speed of 1 to 5 times
            // smooth.
            bar.value = 0;
            sm = smooth * Random.Range(1f, 5f);
        }
        else
        {
            bar.value += Time.deltaTime * sm;
        }

        slider.value = Mathf.Lerp(slider.value, targetValue, 10f * Time.deltaTime);
    }
}
