/*
 * Contract for an object that gathers source textures and sprite frames through the three asset
 * delegates given to Aggregate, returns a packed material or an error string through out, and
 * accepts UVs.
 */
using UnityEngine;

public interface ISpriteAggregator
{
	void Aggregate( PathFromGUIDDelegate guid2Path, LoadAssetDelegate load,GUIDFromPathDelegate path2Guid );
	Texture2D[] SourceTextures{ get; }
	CSpriteFrame[] SpriteFrames{ get; }
	Material GetPackedMaterial( out string errString );
	CSpriteFrame DefaultFrame{ get; }
	void SetUVs( Rect uvs );
	GameObject gameObject{ get; }
	bool DoNotTrimImages { get;}

}
