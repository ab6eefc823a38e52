// Stand-in for AVPro Video's uGUI components: DisplayUGUI (video surface) and SubtitlesUGUI (subtitle line of a player).
using UnityEngine;
using UnityEngine.UI;

namespace RenderHeads.Media.AVProVideo
{
    public class DisplayUGUI : Graphic
    {
        public MediaPlayer CurrentMediaPlayer { get; set; }
    }

    // Subtitles are not drawn (see MediaPlayer.EnableSubtitles), so there is nothing to follow.
    public class SubtitlesUGUI : MonoBehaviour
    {
        public void ChangeMediaPlayer(MediaPlayer newPlayer) { }
    }
}
