/*
 * Empty component; each of its four methods has no body.
 */
using UnityEngine;
public class PhotoShootFrame : MonoBehaviour
{
	private void Start()
	{
	}
	private void Update()
	{
	}
	private void RunPhotoShoot()
	{
	}
	private void onWlotEnd()
	{
	}
}
