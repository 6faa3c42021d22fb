/*
 * On start, disables the sound, the snake camera and both colliders, switches the snake animator
 * to Front and registers Snake as the opened object. After one second it closes that object and
 * re-enables the snake's collider. After another second it restores this collider, the camera and
 * the sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnakeDelay : MonoBehaviour
{
    public GameObject Snake;
    public GameObject SnakeAnim;
    public GameObject SnakeCam;
    public GameObject sound;


    void Start()
    {
        StartCoroutine(Delay());
    }

    IEnumerator Delay()
    {
        sound.SetActive(false);
        SnakeCam.SetActive(false);
        GetComponent<BoxCollider>().enabled = false;
        Snake.GetComponent<BoxCollider>().enabled = false;
        SnakeAnim.GetComponent<Animator>().SetBool("Front", true);
        GetComponent<BackgroundController>().opened = Snake;
        yield return new WaitForSeconds(1f);
        GetComponent<BackgroundController>().CloseOpenedObject();
        Snake.GetComponent<BoxCollider>().enabled = true;
        yield return new WaitForSeconds(1f);
        GetComponent<BoxCollider>().enabled = true;
        SnakeCam.SetActive(true);
        sound.SetActive(true);
    }
}
