using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using Beldabex;
using Alvotia;
using Alvotia.Progression.Experience;
using System.Text;

/// <summary>
/// Shows level, XP text and a level progress bar scaled on x from 0 to 1.
/// </summary>
public class PlayerXpCtrl : PlayerCharCtrl
{
    // UI elements
    [SerializeField] private TextMeshProUGUI m_level = null;
    [SerializeField] private TextMeshProUGUI m_xpVals = null;
    [SerializeField] private TextMeshProUGUI m_prestigeRank = null;
    [SerializeField] private Image m_prestigeBanner = null;
    [SerializeField] private Image m_prestigeRod = null;
    [SerializeField] private Image m_levelProgress = null;
    [SerializeField] private Image m_prestigeProgress = null;

    // Strings
    private StringBuilder m_xpBuilder = new StringBuilder();

    /// <summary>
    /// Use to prime values
    /// </summary>
    protected override void Start()
    {
        base.Start();
        if (m_experience != null) {
            // Prime values
            m_level.text = m_experience.LevelData.Level.ToString();

            m_experience.LevelReachedEvent += UpdateLevel;
            m_experience.ExperienceGainedEvent += UpdateXP;

            // Primes the bar and text; the null origin keeps the reward animation event from firing.
            UpdateXP(m_experience, 0, null);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_experience != null)
        {
            m_experience.LevelReachedEvent -= UpdateLevel;
            m_experience.ExperienceGainedEvent -= UpdateXP;
        }
    }

    /// <summary>
    /// Update progress and text
    /// </summary>
    /// <param name="xp"></param>
    /// <param name="targetXp"></param>
    private void SetXPValues(float xp, float targetXp)
    {
        if (m_xpVals != null)
        {
            // Update value
            m_xpBuilder.Clear();

            // Rounds both values for display, e.g. 149.6 / 300 shows as 150 / 300 before
            // formatting.
            m_xpBuilder.Append(StringFormatter.Instance.GetFormattedString(Mathf.RoundToInt(xp))).Append(" / ").Append(StringFormatter.Instance.GetFormattedString(Mathf.RoundToInt(targetXp)));
            m_xpVals.text = m_xpBuilder.ToString();
        }
    }

    /// <summary>
    /// Handler for when a new Level is gained
    /// </summary>
    /// <param name="manager"></param>
    /// <param name="levelData"></param>
    /// <param name="stateDiff"></param>
    private void UpdateLevel(ExperienceManager<BeldabexLevelData> manager, BeldabexLevelData levelData, Dictionary<string, StateData> stateDiff)
    {
        // Set text
        m_level.text = levelData.Level.ToString();

        // Calculate % to level
        float lvlProgress = manager.Experience / manager.ExperienceTarget;

        // Update icon scale from 0-100 %
        Vector3 scale = m_levelProgress.rectTransform.localScale;
        scale.x = lvlProgress;
        m_levelProgress.rectTransform.localScale = scale;

        // Values
        SetXPValues(manager.Experience, manager.ExperienceTarget);
    }

    /// <summary>
    /// Handler for when XP is gained and wither shown or totally animated
    /// </summary>
    /// <param name="manager"></param>
    /// <param name="experienceGained"></param>
    /// <param name="origin"></param>
    private void UpdateXP(ExperienceManager<BeldabexLevelData> manager, int experienceGained, GameObject origin)
    {
        // Calculate % to level
        float lvlProgress = manager.Experience / manager.ExperienceTarget;

        // Update icon scale from 0-100 %
        Vector3 scale = m_levelProgress.rectTransform.localScale;
        scale.x = lvlProgress;
        m_levelProgress.rectTransform.localScale = scale;

        // Values
        SetXPValues(manager.Experience, manager.ExperienceTarget);

        // Send event that something has been reward... (animate from point)
        if (origin != null && ExpAddedEventHandler != null)
        {
            ExpAddedEventHandler(origin);
        }
    }

    // Animation events
    public delegate void ExperienceOrigin(GameObject origin);
    public static event ExperienceOrigin ExpAddedEventHandler;
}
