/*
 * Per-level inspector data: time, cash reward, objective objects with their instructions,
 * voice-overs and subtitles, plus officer pictures and enemies.
 */
using UnityEngine;

public class LevelStats : MonoBehaviour
{
    [Header("Level Details")]
    public float time;
    public int cashReward;


    [Header("Main Objectives")]
    public GameObject[] mainObjectives;
    public string[] objectiveInstructions;
    public AudioClip[] voiceOver;
    public string[] subtitles;

    public GameObject[] OfficerPics;
    public GameObject[] Enemies;
}
