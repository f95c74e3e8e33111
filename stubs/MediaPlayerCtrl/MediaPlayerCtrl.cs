// Stand-in for Easy Movie Texture's MediaPlayerCtrl. Nothing can be shown here, so a video plays for a
// couple of frames and then ends.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY,
        READY,
        END,
        PLAYING,
        PAUSED,
        STOPPED,
        ERROR,
    }

    public bool m_bFullScreen;
    public GameObject[] m_TargetMaterial;
    public string m_strFileName;
    public bool m_bAutoPlay = true;

    private MEDIAPLAYER_STATE _state = MEDIAPLAYER_STATE.NOT_READY;
    private int _framesPlayed;

    private void Start()
    {
        if (m_bAutoPlay && !string.IsNullOrEmpty(m_strFileName))
        {
            _state = MEDIAPLAYER_STATE.PLAYING;
            _framesPlayed = 0;
        }
    }

    private void Update()
    {
        // Playing lasts two frames so that watchers see it before the end.
        if (_state == MEDIAPLAYER_STATE.PLAYING && ++_framesPlayed > 2)
        {
            _state = MEDIAPLAYER_STATE.END;
        }
    }

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return _state;
    }

    public void Stop()
    {
        if (_state == MEDIAPLAYER_STATE.PLAYING)
        {
            _state = MEDIAPLAYER_STATE.STOPPED;
        }
    }

    public void UnLoad()
    {
        _state = MEDIAPLAYER_STATE.NOT_READY;
    }
}
