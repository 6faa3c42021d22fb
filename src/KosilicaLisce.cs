using UnityEngine;

public class KosilicaLisce : MonoBehaviour
{
    // Update is called once per frame
    private void Update()
    {
        // The object is removed once its particle effect has finished playing.
        if(!GetComponent<ParticleSystem>().isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
