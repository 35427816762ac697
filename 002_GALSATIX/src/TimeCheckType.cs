/// <summary>
/// How an advert's time column is read (T_Advertisement): always, by weekday, by seconds from
/// midnight, or by dates.
/// </summary>
public enum TimeCheckType
{
    all = 0,
    dayOfWeek = 1,
    secondFromDayZero = 2,
    date = 3,
}
