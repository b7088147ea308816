// Stand-in for the retro camera image effect, an imported script compiled with the game. It is a
// renderer in Unity; here it draws nothing and only keeps the values that it last applied.
using UnityEngine;

public class RetroCameraEffect : MonoBehaviour
{
    public float chromaticAberration;
    public float displacementAmplitude;

    public float appliedChromaticAberration;
    public float appliedDisplacementAmplitude;

    public void Awake()
    {
        appliedChromaticAberration = chromaticAberration;
        appliedDisplacementAmplitude = displacementAmplitude;
    }
}
