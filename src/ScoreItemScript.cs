/*
 * One row of the local score table, holding its score text, date text and the arrow that marks a
 * newly added score.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreItemScript : MonoBehaviour
{
    public Text Score;
    public Text Date;
    public GameObject ScoreArrow;
}
