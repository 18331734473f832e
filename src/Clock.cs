/*
 * Keeps game time as a static count of hours and shows it as a clock sprite that slides between
 * open, closed and hidden heights. The hour picks one of twenty-four sprites and a time of day:
 * night is 21 to 3, dawn 4 to 6, day 7 to 17 and dusk 18 to 20. IncrementHour adds an hour only
 * when several story flags allow it, and it holds the clock open for five seconds. The skip
 * methods step one hour at a time until the time of day matches.
 */
using UnityEngine;

public class Clock : MonoBehaviour 
{
    const float OPEN_Y = 74;
    const float CLOSED_Y = 88;
    const float HIDDEN_Y = 104;

    static float openTime;
    public static bool PauseTime;
    public static float X;

    /// <summary>
    /// Any value other than None replaces the hour-based result of CurrentTime.
    /// </summary>
    static TimeOfDay TimeOverride = TimeOfDay.None;

    public static TimeOfDay CurrentTime
    {
        get
        {
            if (TimeOverride != TimeOfDay.None)
            {
                return TimeOverride;
            }

            // The hour is 0 to 23 while TotalHours is not negative, so the 24 case never
            // matches, and None can only come from a negative TotalHours, where % keeps the sign.
            return HourOfDay == 0 ? TimeOfDay.Night :
                    HourOfDay == 1 ? TimeOfDay.Night :
                    HourOfDay == 2 ? TimeOfDay.Night :
                    HourOfDay == 3 ? TimeOfDay.Night :
                    HourOfDay == 4 ? TimeOfDay.Dawn :
                    HourOfDay == 5 ? TimeOfDay.Dawn :
                    HourOfDay == 6 ? TimeOfDay.Dawn :
                    HourOfDay == 7 ? TimeOfDay.Day :
                    HourOfDay == 8 ? TimeOfDay.Day :
                    HourOfDay == 9 ? TimeOfDay.Day :
                    HourOfDay == 10 ? TimeOfDay.Day :
                    HourOfDay == 11 ? TimeOfDay.Day :
                    HourOfDay == 12 ? TimeOfDay.Day :
                    HourOfDay == 13 ? TimeOfDay.Day :
                    HourOfDay == 14 ? TimeOfDay.Day :
                    HourOfDay == 15 ? TimeOfDay.Day :
                    HourOfDay == 16 ? TimeOfDay.Day :
                    HourOfDay == 17 ? TimeOfDay.Day :
                    HourOfDay == 18 ? TimeOfDay.Dusk :
                    HourOfDay == 19 ? TimeOfDay.Dusk :
                    HourOfDay == 20 ? TimeOfDay.Dusk :
                    HourOfDay == 21 ? TimeOfDay.Night :
                    HourOfDay == 22 ? TimeOfDay.Night :
                    HourOfDay == 23 ? TimeOfDay.Night :
                    HourOfDay == 24 ? TimeOfDay.Night : TimeOfDay.None;
        }
    }

    /// <summary>
    /// Wraps the total into 0 to 23; for example, 50 hours gives hour 2 and TotalDays 2.
    /// </summary>
    public static int HourOfDay { get { return TotalHours % 24; } }

    public static int TotalHours { get; set; }
    public static int TotalDays { get { return TotalHours / 24; } }


    SpriteRenderer spriteRenderer;
    Sprite[] hourSprites;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        hourSprites = new Sprite[24];

        for (var i = 0; i < 24; i++)
        {
            hourSprites[i] = Resources.Load<Sprite>("Graphics/Interface/Clock/clock" + i);
        }
    }

    void Update()
    {
        // HourOfDay indexes the 24 loaded sprites directly, which works while TotalHours is not
        // negative.
        spriteRenderer.sprite = hourSprites[HourOfDay];

        UpdatePosition();
    }

    void UpdatePosition()
    {
        // Toolbar.openTime can raise this countdown but never lower it, so the longer of the two
        // open times is used.
        if (Toolbar.openTime > openTime)
        {
            openTime = Toolbar.openTime;
        }

        if (openTime > 0f) 
        {
            openTime -= Time.deltaTime;
        }

        bool open = openTime > 0 || Toolbar.open || Toolbar.ForceOpen;

        // The x position follows the camera aperture width; for example, a width of 144 gives 120,
        // and any unlisted width gives 132.
        int aperture = (int)CameraSystem.Aperture.x;
        int x =
            aperture == 160 ? 132 :
            aperture == 144 ? 120 :
            aperture == 135 ? 108 :
            aperture == 120 ? 96 :
            aperture == 112 ? 91 : 132;

        X = x;

        // An open window hides the clock; otherwise being open wins over blocked control, and
        // blocked control wins over closed.
        float target = 
            InventoryWindow.IsOpen || OptionsWindow.IsOpen ? HIDDEN_Y :
            open ? OPEN_Y :
            Director.BlockControl ? HIDDEN_Y :
            !open ? CLOSED_Y : OPEN_Y;


        // Touch mode replaces the choice above: the clock is open except in the Dream 1 level.
        if (Cursor.TouchMode)
        {
            target = Application.loadedLevelName == "Dream 1" ? HIDDEN_Y : OPEN_Y;
        }

        // This check comes last, so blocked control, a forced hide or the credits level hide the
        // clock even in touch mode.
        if (Director.BlockControl || Toolbar.ForceHide  || Application.loadedLevelName.ToLower() == "credits")
        {
            target = HIDDEN_Y;
        }

      
        // Only y eases toward the target, at ten times the frame time, while x snaps into place.
        transform.localPosition = new Vector3(x, Mathf.Lerp(transform.localPosition.y, target, 10 * Time.deltaTime), transform.localPosition.z);
    }

    public static void IncrementHour()
    {
        if (!PauseTime &&  Flags.DadGoneToWork && Flags.DropsyHasDirtySock && !Flags.PoliceChase)
        {
            TotalHours++;
            openTime = 5f;           
        }
    }

    public static void SkipForwardTo(TimeOfDay time)
    {
        // A None target returns at once, because CurrentTime does not give None for a non-negative
        // hour and the loop would never end. For example, from hour 22, skipping to Dawn adds six
        // hours to reach hour 4.
        if (time == TimeOfDay.None) return;
        while (CurrentTime != time) TotalHours++;
    }

    public static void SkipBackwardTo(TimeOfDay time)
    {
        if (time == TimeOfDay.None) return;
        // Stops at the first hour of the game, as there is no earlier time to go back to.
        while (CurrentTime != time && TotalHours > 0) TotalHours--;
    }

    public static void AddHours(int amount)
    {
        TotalHours += amount;
    }
}
