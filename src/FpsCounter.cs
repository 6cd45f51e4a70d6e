/*
 * Debug frame counter on the DebugManager object: fps holds the frames counted over the last
 * whole second.
 */
using UnityEngine;

public class FpsCounter : MonoBehaviour
{
    public int fps;

    int _frames;
    float _elapsed;

    void Update()
    {
        _frames++;
        _elapsed += Time.unscaledDeltaTime;
        if (_elapsed >= 1f)
        {
            fps = Mathf.RoundToInt(_frames / _elapsed);
            _frames = 0;
            _elapsed = 0f;
        }
    }
}
