/*
 * Numeric codes for two camera capture modes, thumbnail and full-size photo.
 */
using UnityEngine;

public enum AN_CameraCaptureType {
	Thumbnail 		= 0,
	FullSizePhoto 	= 1	
}
