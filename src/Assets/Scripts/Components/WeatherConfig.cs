/*
 * Holds two choices set in the inspector, a starting time of day and a weather forecast, which
 * default to Morning and Clear1; Awake does no work.
 */
using UnityEngine;

public class WeatherConfig : MonoBehaviour
{
    public enum StartTime
    {
        Morning = 1,
        Day = 2,
        Evening = 3,
        Night = 4,
    }

    /// <summary>
    /// The values run from 1 to 13 with 10 skipped, so an int cast to this enum can land on a
    /// number that has no name.
    /// </summary>
    public enum WeatherForecast
    {
        Foggy = 1,
        LightRainOrLightSnowWinterOnly = 2,
        ThunderStormOrSnowStormWinterOnly = 3,
        PartlyCloud1 = 4,
        PartlyCloud2 = 5,
        PartlyCloud3 = 6,
        Clear1 = 7,
        Clear2 = 8,
        Cloudy = 9,
        MostlyCloudy = 11,
        HeavyRainNoThunder = 12,
        FallingLeavesFallOnly = 13,
    }

    public StartTime startTimeNumber = StartTime.Morning;
    public WeatherForecast weatherForecast = WeatherForecast.Clear1;

	void Awake ()
    {
    }
}
