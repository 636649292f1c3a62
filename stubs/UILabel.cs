// Stand-in for NGUI's UILabel: a label that holds its text; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}
