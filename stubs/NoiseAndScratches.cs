// Stand-in for NoiseAndScratches, an image effect of the renderer: a behaviour that is switched on
// and off, with nothing drawn.
public class NoiseAndScratches : UnityEngine.MonoBehaviour { }
