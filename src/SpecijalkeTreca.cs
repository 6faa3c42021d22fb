/*
 * Shows a background together with exactly one child of Deca while hiding every other child, or
 * hides the background and all children. A dete outside the array leaves every child hidden with
 * the background on.
 */
using UnityEngine;

public class SpecijalkeTreca : MonoBehaviour
{

    public GameObject[] Deca;
    public GameObject pozadina;

    public void IskljuciSve()
    {

        pozadina.SetActive(false);
        for (int i=0;i<Deca.Length;i++)
        {
            Deca[i].SetActive(false);
        }
    }

    public void UkljuciDete(int dete)
    {
        pozadina.SetActive(true);
       for (int i=0;i<Deca.Length;i++)
        {
            if(i==dete)
            {
                Deca[i].SetActive(true);
            }
            else
            {
                Deca[i].SetActive(false);
            }
        }
    }
}
