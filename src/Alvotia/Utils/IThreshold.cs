namespace Alvotia.Utils
{
    /// <summary>
    /// A target with named sub-thresholds (ThresholdData is the implementation).
    /// </summary>
    public interface IThreshold
    {
        int Target { get; set; }
        void AddThreshold(string key, float value);
        void SetThreshold(string key, float value);
        float GetThresholdValue(string key);
    }
}
