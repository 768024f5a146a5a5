/*
 * Contract for a sprite animation advanced by a time value, which can also be chained through prev
 * and next references.
 */
using UnityEngine;

public interface ISpriteAnimatable {
	bool StepAnim( float time );
	ISpriteAnimatable prev{ get; set; }
	ISpriteAnimatable next{ get; set; }
}
