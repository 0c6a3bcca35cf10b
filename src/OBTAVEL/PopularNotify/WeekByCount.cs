namespace OBTAVEL.PopularNotify {
    /// <summary>
    /// An entry of PopularityData.scheduleOfWeek. Nothing reads its contents.
    /// </summary>
    [System.Serializable]
    public class WeekByCount {
    }
}
