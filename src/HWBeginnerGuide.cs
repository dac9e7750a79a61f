using UnityEngine;

/// <summary>
/// The beginner guide's progress: the current GuideStep, kept in PlayerPrefs so that it survives a
/// restart. A device that has never stored a step is at GuideBegin.
/// </summary>
public static class HWBeginnerGuide
{
    const string GuideStepKey = "BeginnerGuideStep";

    public static GuideStep GetCurrentStep()
    {
        if (!PlayerPrefs.HasKey(GuideStepKey))
        {
            return GuideStep.GuideBegin;
        }
        return (GuideStep)PlayerPrefs.GetInt(GuideStepKey);
    }

    public static void SetCurrentStep(GuideStep step)
    {
        PlayerPrefs.SetInt(GuideStepKey, (int)step);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Goes on to the following step in GuideStep's order; GuideEnd is the last.
    /// </summary>
    public static void Next()
    {
        GuideStep step = GetCurrentStep();
        if (step < GuideStep.GuideEnd)
        {
            SetCurrentStep(step + 1);
        }
    }

    /// <summary>
    /// Starts the guide again from GuideBegin (a new account).
    /// </summary>
    public static void ResetGuide()
    {
        SetCurrentStep(GuideStep.GuideBegin);
    }

    public static bool IsGuideEnd()
    {
        return GetCurrentStep() >= GuideStep.GuideEnd;
    }
}
