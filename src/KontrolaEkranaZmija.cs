/*
 * Shows one screen at a time from Ekrani. It remembers the active index, with -1 for none, so a
 * switch only has to deactivate the previous screen. It also sizes the snake camera from the
 * aspect ratio chosen in SetCameraFieldOfView.
 */
using UnityEngine;

public class KontrolaEkranaZmija : MonoBehaviour
{
	public GameObject[] Ekrani;

	private int prethodnoUpaljeniEkran = -1;

	public void UpaliEkran(int ekran)
	{
		// Asking for the screen already shown returns early, so that screen is not reactivated.
		if (ekran == prethodnoUpaljeniEkran)
		{
			return;
		}
		if (prethodnoUpaljeniEkran != -1)
		{
			Ekrani[prethodnoUpaljeniEkran].SetActive(false);
		}
		Ekrani[ekran].SetActive(true);
		prethodnoUpaljeniEkran = ekran;
	}

	public void UgasiSve()
	{
		if (prethodnoUpaljeniEkran != -1)
		{
			Ekrani[prethodnoUpaljeniEkran].SetActive(false);
		}
		prethodnoUpaljeniEkran = -1;
	}

	public void SetOrtographicSizeCam(Camera snakeCam)
	{
		// Aspect ratios that are not listed leave the camera's orthographic size unchanged.
		switch (SetCameraFieldOfView.myAspectRatio)
		{
		case SetCameraFieldOfView.AspecRatio._10_15:
			snakeCam.orthographicSize = 3.37f;
			break;
		case SetCameraFieldOfView.AspecRatio._9_15:
		case SetCameraFieldOfView.AspecRatio._10_16:
			snakeCam.orthographicSize = 3.51f;
			break;
		case SetCameraFieldOfView.AspecRatio._9_16:
		case SetCameraFieldOfView.AspecRatio._1_2:
		case SetCameraFieldOfView.AspecRatio._1_19:
			snakeCam.orthographicSize = 3.24f;
			break;
		case SetCameraFieldOfView.AspecRatio._3_4:
			snakeCam.orthographicSize = 4.061766f;
			break;
		}
	}
}
