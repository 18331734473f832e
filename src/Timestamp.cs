/*
 * Shows a day, month, hour and minute as a row of ten sprites made as child objects on wake and
 * hidden until SetDate is called. Slots 2 and 7 keep sprites 11 and 10 and are never changed; the
 * other eight take digit sprites 0 to 9 from a sheet loaded once and shared by all instances.
 */
using System;
using UnityEngine;

public class Timestamp : MonoBehaviour {

    static Sprite[] sprites;
    SpriteRenderer[] numbers = new SpriteRenderer[10];

	void Awake () {
        LoadSprites();

        Vector3 offset = Vector3.zero;

        for (int i = 0; i < 10; i++)
        {
            GameObject number = new GameObject(i.ToString(), typeof(SpriteRenderer));
            number.layer = gameObject.layer;
            number.transform.parent = transform;
            number.transform.localPosition = offset;
            SpriteRenderer rend = number.GetComponent<SpriteRenderer>();
            numbers[i] = rend;
            rend.sprite = sprites[i == 2 ? 11 : i == 7 ? 10 : 0];
            // Steps of 4 units after slots 2 and 7, 8 units after slot 4, and 5 units otherwise.
            offset.x += i == 2 ? 4 : i == 4 ? 8 : i == 7 ? 4 : 5;
        }

        Clear();
	}

    public void Clear()
    {
        foreach (SpriteRenderer rend in numbers)
            rend.enabled = false;
    }

    public void SetDate(DateTime value)
    {
        foreach (SpriteRenderer rend in numbers)
            rend.enabled = true;
        // Day 25 gives sprites 2 and 5; day 7 shows 0 then 7.
        numbers[0].sprite = sprites[value.Day / 10];
        numbers[1].sprite = sprites[value.Day % 10];
        numbers[3].sprite = sprites[value.Month / 10];
        numbers[4].sprite = sprites[value.Month % 10];
        numbers[5].sprite = sprites[value.Hour / 10];
        numbers[6].sprite = sprites[value.Hour % 10];
        numbers[8].sprite = sprites[value.Minute / 10];
        numbers[9].sprite = sprites[value.Minute % 10];
    }

    void LoadSprites()
    {
        if (sprites != null)
            return;
        sprites = Resources.LoadAll<Sprite>("Graphics/Interface/File System/num-8pt");
    }
}
