/*
 * Plays a stream URL through a MediaPlayerCtrl spawned under the video container, and shows the
 * skip panel while it runs. Play starts the PlayAsync coroutine, which builds the player and then
 * waits each frame while _playing is true. Update clears that flag once the player has been seen
 * in PLAYING and later reaches END. StopAndUnload destroys the player and clears _playing and
 * _needHang, so the coroutine skips the hang delay and hides the panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class PBStreamVideoPlayer : MonoBehaviour
{
    [Header("Video容器")]
    public GameObject videoContainer;

    [Header("Skip面板")]
    public GameObject skipPanel;

    MediaPlayerCtrl _player;

    bool _playing = false;

    /// <summary>
    /// Set only after the PLAYING state is seen, so an END state reported before playback starts
    /// does not finish the run.
    /// </summary>
    bool _checkEnd = false;

    /// <summary>
    /// Cleared by StopAndUnload so that a manual stop skips the wait after playback.
    /// </summary>
    bool _needHang = false;

    [Header("播放結束後停留秒數")]
    public float hangAfterPlayEnd = 2f;

    [Header("播放器大小")]
    public Vector2 playerSize = new Vector2(1280, 800);

    public void Play(string streamUrl)
    {
        if(_playing) return;
        
        StartCoroutine(PlayAsync(streamUrl));
    }

    public IEnumerator PlayAsync(string streamUrl)
    {
        if(_player != null) yield break;

        var go = new GameObject("VideoPlayer", typeof(RectTransform), typeof(RawImage), typeof(MediaPlayerCtrl));
        go.transform.SetParent(videoContainer.transform, false);

        var rect = (RectTransform)go.transform;
        rect.sizeDelta = new Vector2( playerSize.x, playerSize.y);
        // A 270 degree turn about the z axis lays the rect sideways, so the default 1280x800 size
        // shows as 800 wide by 1280 tall.
        rect.rotation = Quaternion.AngleAxis(270, Vector3.forward);

        _player = go.GetComponent<MediaPlayerCtrl>();
        _player.m_bFullScreen = true;
        _player.m_TargetMaterial = new GameObject[] { go };
        _player.m_strFileName = streamUrl;
        _player.m_bAutoPlay = true;
        // Reset so a flag left over from an earlier run cannot let an END state stop this one
        // before it plays.
        _checkEnd = false;

        _playing = true;
        _needHang = true;
        if (skipPanel != null)
        {
            skipPanel.SetActive(true);
        }

        while (_playing)
        {
            yield return null;
        }

        // Reached after a natural end, or after StopAndUnload with _needHang cleared; a zero or
        // negative value also skips the wait.
        if(_needHang && hangAfterPlayEnd > 0)
            yield return new WaitForSeconds(hangAfterPlayEnd);

        if (skipPanel != null)
        {
            skipPanel.SetActive(false);
        }
    }

    public void StopAndUnload()
    {
        if (_player==null) return;

        _player.Stop();
        _player.UnLoad();
        Destroy(_player.gameObject);
        _player = null;
        _playing = false;
        _needHang = false;
    }

    void Update()
    {
        if (_playing)
        {
            // Both checks can pass in the same frame, because the second one sees the flag just
            // set by the first.
            if (!_checkEnd && _player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                _checkEnd = true;
            }

            if (_checkEnd && _player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
            {
                _playing = false;
            }
        }
    }
}
