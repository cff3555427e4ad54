/*
 * Explicit values eDefault 0 through eSystemIMG 5; eDefault is the default.
 */
using UnityEngine;

public enum EDownloadType : int
{
	eDefault		= 0,
	eTextureIMG		= 1,
	eAssetBundle	= 2,
	eText			= 3,
	eTexture_BribeVel	= 4,
	eSystemIMG		= 5,
}
