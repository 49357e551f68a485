/*
 * Plays interface sounds for button clicks, hovers and arbitrary audio clips.
 */
using UnityEngine;

public interface GUIMyISoundHandler
{
  void PlayButtonClickSound();
  void PlayButtonOverSound();
  void PlayCustomSound(AudioClip p_clip);
}
