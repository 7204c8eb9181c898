/*
 * Sound component with no members of its own beyond SoundBase.
 */
using UnityEngine;

public class SoundHome : SoundBase
{
}
