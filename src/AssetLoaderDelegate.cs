/*
 * Delegate signatures for loading an Object from a path string and a System.Type, mapping one
 * string to another, or reading a string from an Object.
 */
using UnityEngine;

public delegate Object AssetLoaderDelegate( string path, System.Type type );
public delegate Object LoadAssetDelegate( string path, System.Type type );
public delegate string GUIDFromPathDelegate( string guid );
public delegate string PathFromGUIDDelegate( string path );
public delegate string GetAssetPathDelegate( Object asset );
