/*
 * Picks a per-device layout profile and applies it to the board grid and the UI around it. Awake
 * sets the static Instance, classifies the device by its screen diagonal and stores the matching
 * DeviceSettings. On tablet profiles it also hides cell 15 and moves the top elements and the map.
 * ApplyMapSettings copies a level's profile entries into the GridLayoutGroup, and one second after
 * Start CheckSimpleVersionSettings overrides sizes when SimpleVersion is enabled. Crate and minion
 * scales are fixed whatever the level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Configuration;
using DG.Tweening;
using Features;

/// <summary>
/// One layout profile; each list is indexed by level, so all five need an entry for every level
/// passed to ApplyMapSettings.
/// </summary>
[System.Serializable]
public class DeviceSettings
{
    public List<Vector2> CellSize;
    public List<Vector2> Spacing;
    public List<int> PaddingLeft;
    public List<int> PaddingTop;
    public List<int> ConstraightCount;

}

public class MapSettings : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so any read before this object's Awake finds it null.
    /// </summary>
    public static MapSettings Instance;

    public DeviceType DeviceType;

	[Space(10)]
    public DeviceSettings Phone;
    [Space(10)]
    public DeviceSettings Tablet;
    [Space(10)]
    public DeviceSettings iPhone;
    [Space(10)]
    public DeviceSettings iPad;

    [SerializeField] RectTransform topElementsRT;
    [SerializeField] RectTransform mapRT;
    [SerializeField] RectTransform levelUpFingerHelperRT;
    [SerializeField] RectTransform boostButtonRT;
    [SerializeField] UnlockCellForVideo unlockCellForVideo;
    [SerializeField] GridLayoutGroup grid;

    [SerializeField] Text debugText;

    DeviceSettings _currSettings;

    void Awake()
    {
        Instance = this;

        // A diagonal above 6.5 inches selects Tablet, any other value selects Phone.
        DeviceType = MapSettings.DeviceDiagonalSizeInInches() > 6.5f ? DeviceType.Tablet : DeviceType.Phone;

        switch (DeviceType)
        {
            case DeviceType.Phone:
                _currSettings = Phone;
                break;
            case DeviceType.Tablet:
                _currSettings = Tablet;
                break;
            case DeviceType.iPhone:
                _currSettings = iPhone;
                break;
            case DeviceType.iPad:
                _currSettings = iPad;
                break;
        }

        if (_currSettings == Tablet || _currSettings == iPad)
        {
            // Cell 15 is hidden and flagged occupied so spawning never picks it on tablet layouts;
            // the simple-version tablet path shows it again.
            var cell = GetComponent<Map>().Cells[15];
            cell.IsEmpty = false;
            cell.gameObject.SetActive(false);
            
            topElementsRT.anchorMin = new Vector2(0, 0.6954376f);
            topElementsRT.anchorMax = new Vector2(0, 0.9300001f);
            topElementsRT.anchoredPosition = new Vector2(240, 0);
            topElementsRT.sizeDelta = Vector2.zero;

            mapRT.anchoredPosition = new Vector2(0, -10);
            levelUpFingerHelperRT.anchoredPosition = new Vector2(levelUpFingerHelperRT.anchoredPosition.x, levelUpFingerHelperRT.anchoredPosition.y - 30);
        }
        else if (_currSettings == iPhone)
        {
            mapRT.anchorMin = new Vector2(0, 0.1825129f);
            mapRT.anchorMax = new Vector2(1, 0.726f);
            mapRT.anchoredPosition = new Vector2(0, 0);
            mapRT.sizeDelta = new Vector2(0, 0);
        }
    }

    void Start()
    {
        Invoke("CheckSimpleVersionSettings", 1);
    }

    public void ApplyMapSettings(int level)
    {
        // Re-enables the layout group in case CheckSimpleVersionSettingsWithDelay turned it off.
        grid.enabled = true;

        grid.cellSize   = new Vector2(_currSettings.CellSize[level].x, _currSettings.CellSize[level].y);
        grid.padding.left = _currSettings.PaddingLeft[level];
        grid.padding.top = _currSettings.PaddingTop[level];
        grid.spacing = new Vector2(_currSettings.Spacing[level].x, _currSettings.Spacing[level].y);
        grid.constraintCount = _currSettings.ConstraightCount[level];

        // Only the phone profile outside the simple version gets the 5-unit vertical offset.
        if(_currSettings == Phone && !SimpleVersion.Instance.Enabled)
        {
            grid.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 5);
        }
    }

    public float GetCrateScale(int level)
    {
        // The level argument is ignored; every crate gets scale 0.3, and minions get 0.28 below.
        return 0.3f;
    }

    public float GetMinionScale(int level)
    {
        return 0.28f;
    }

    public static float DeviceDiagonalSizeInInches()
    {
        // A 1080 by 1920 screen at 440 dpi gives 2.45 by 4.36 inches and a diagonal of about 5.0,
        // so a phone; if Screen.dpi reports 0 the divisions give infinity and the device counts as
        // a tablet.
        float screenWidth = Screen.width / Screen.dpi;
        float screenHeight = Screen.height / Screen.dpi;
        float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
        return diagonalInches;
    }

    public void CheckSimpleVersionSettings()
    {
        grid.enabled = true;
        if (SimpleVersion.Instance.Enabled)
        {            
            if (DeviceType == DeviceType.iPhone || DeviceType == DeviceType.Phone)
            {
                SetSimpleVersionMapPhone(grid);
                if (debugText != null)
                    debugText.text = "aspect: " + Camera.main.aspect;

                // Matches tall phone aspects such as 1080/1920 = 0.5625 and nudges the grid down 7
                // units with a zero-length tween.
                if (Camera.main.aspect > 0.45f && Camera.main.aspect < 0.57)
                {
                    RectTransform gridRT = grid.GetComponent<RectTransform>();
                    gridRT.DOAnchorPosY(gridRT.anchoredPosition.y - 7, 0);
                }
            }
            else
            {
                // its tablet ipal
                SetSimpleVersionMapTablet(grid);

                // Undoes the hiding done in Awake so cell 15 becomes usable again.
                var cell = GetComponent<Map>().Cells[15];
                cell.IsEmpty = true;
                cell.gameObject.SetActive(true);
                unlockCellForVideo.MakeLockedCellsSmaller();

                GetComponent<UnlockCellForVideo>().Cells[3].gameObject.SetActive(false);
            }
        }
        grid.gameObject.SetActive(true);
    }

    public void CheckSimpleVersionSettingsWithDelay()
    {
        // The grid's layout stays frozen until the check 0.5 s later turns the grid back on.
        grid.enabled = false;
        Invoke("CheckSimpleVersionSettings", 0.5f);
    }

    void SetSimpleVersionMapPhone(GridLayoutGroup grid)
    {
        grid.cellSize = new Vector2(125, 127.68f);
        grid.padding.left = 7;
        grid.padding.top = -7;
        grid.spacing = new Vector2(-12, -10);
    }

    void SetSimpleVersionMapTablet(GridLayoutGroup grid)
    {
        grid.cellSize = new Vector2(101.5f, 112.1f);
        grid.padding.top = 10;
        grid.spacing = new Vector2(-7.4f, -12);
    }
}
