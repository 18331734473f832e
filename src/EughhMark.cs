/*
 * Shows a pop-up mark each time a new true game flag whose key contains "Marked" turns up: it
 * grows the mark in, plays a sound and then checks an achievement. Update polls the flags every
 * frame while loading, or while control is free and Eughh isn't playing a custom animation. Add
 * records each new key so it pops only once, and Clear forgets them all.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class EughhMark : MonoBehaviour {
  static EughhMark inst;

  List<string> territories = new List<string>();

  bool appearing;
  float timer;
  SpriteRenderer spriteRenderer;

  void Awake() {
    inst = this;

    spriteRenderer = gameObject.GetComponentInChildren<SpriteRenderer>();
  }

  void Start() {
    ForceAdd();
  }

  void Update() {
    // Checks if EughhMark doesn't exist, or if dialog is active, or if
    // you're spouting your frog's mouth off.
    if (GameState.IsLoading || (!Director.BlockControl && Player.Eughh.manager.NotPlayingCustom())) {
      Add();
    }

    if (appearing) {
      timer += Time.deltaTime;

      // Scale eases from the timer clamped to 0..1, so growth ends after one second while the mark
      // stays up until 2.4 s.
      float scale = Util.EaseEnds(Util.Clamp(timer, 0, 1), 1);
      transform.localScale = new Vector3(scale, scale, 1);

      if (scale >= 0.1) {
        spriteRenderer.enabled = true;
      }

      if (timer > 2.4f) {
        appearing = false;
        Achievements.CheckPissUp();
      }
    }
    else {
      spriteRenderer.enabled = false;
    }
  }

  public static void ForceAdd() {
    if (inst != null)
      inst.Add();
  }

  public static void Clear() {
    if (inst != null)
      inst.territories.Clear();
  }

  void Add() {
    foreach(KeyValuePair<string, bool> pair in GameState.Flags) {
      if (pair.Key.Contains("Marked") && pair.Value && !territories.Contains(pair.Key) && Player.Eughh.manager.NotPlayingCustom()) {
        territories.Add(pair.Key);

        // Flags found while a save is loading are recorded without a pop-up.
        if (!GameState.IsLoading) {
          Appear();
        }
      }
    }
  }

  void Appear() {
    timer = 0;
    appearing = true;

    AudioClip ac = Resources.Load("Audio/Sounds/UISounds/incedental-hugyay", typeof(AudioClip)) as AudioClip;
    SoundPlayer.PlayClip(ac);
  }
}
