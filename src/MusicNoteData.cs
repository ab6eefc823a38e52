/*
 * One chart entry copied from a config row: judge time, note kind, travel speed and end time.
 */
using System;
using UnityEngine;

[Serializable]
public class MusicNoteData
{
    public float checkTime;
    public MusicGameNote.NoteType noteType;
    public float noteSpeed;
    public float endTime;
}
