/*
 * Holds per-level data set in the inspector: story text, scene transforms and scene lengths, plus
 * one serializable record per level with its mission, time and objectives.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public string[] storyTxt;
    public Transform[] levelScenes;
    public float[] scenesLength;
    [System.Serializable]
    public class LevelManagerInfo
    {
        public bool isStory;
        //enter level name correctly!!
        public string levelName;
        public string missionTxt;
        public float levelTime;
        public GameObject[] mainObjectives;

    }
    public LevelManagerInfo[] Levels;

}
