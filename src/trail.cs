/*
 * Keeps the object's TrailRenderer and the explosion particle system tinted with the ball's color:
 * Start applies a gradient built from ball.BallColor with alpha 0.6, and Update rebuilds it
 * whenever ball.lastBallColor changes.
 */
using UnityEngine;

public class trail : MonoBehaviour
{
    TrailRenderer tr;
    public ParticleSystem explosion;

    /// <summary>
    /// Color index last applied, compared each frame so the gradient is rebuilt only on a change.
    /// </summary>
    int lastTrailColor;

    // Start is called before the first frame update
    void Start()
    {
        lastTrailColor = ball.lastBallColor;

        tr = GetComponent<TrailRenderer>();
        tr.material = new Material(Shader.Find("Sprites/Default"));

        float alpha = 0.6f;
        Gradient gradient = new Gradient();
        // A single color key and a single alpha key give one flat color at 0.6 alpha.
        gradient.SetKeys(
            new GradientColorKey[] {new GradientColorKey(ball.BallColor, 3.5f) },
            new GradientAlphaKey[] { new GradientAlphaKey(alpha, 0.0f)}
            );

        tr.colorGradient = gradient;

        var colorOverLifetime = explosion.colorOverLifetime;
        colorOverLifetime.enabled = true;
        colorOverLifetime.color = gradient;
    }

    // Update is called once per frame
    void Update()
    {
        // The color index is compared because ball.BallColor is updated together with it.
        if(ball.lastBallColor != lastTrailColor)
        {
            lastTrailColor = ball.lastBallColor;

            tr = GetComponent<TrailRenderer>();
            tr.material = new Material(Shader.Find("Sprites/Default"));

            float alpha = 0.6f;
            Gradient gradient = new Gradient();
            gradient.SetKeys(
                new GradientColorKey[] { new GradientColorKey(ball.BallColor, 3.5f) },
                new GradientAlphaKey[] { new GradientAlphaKey(alpha, 0.0f) }
                );

            tr.colorGradient = gradient;

            var colorOverLifetime = explosion.colorOverLifetime;
            colorOverLifetime.enabled = true;
            colorOverLifetime.color = gradient;
        }
    }
}
