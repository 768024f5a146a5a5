/*
 * Static helpers that join two arrays into a new one, the first array's elements followed by the
 * second's, for merging mesh data. The triangle and bone-weight variants also shift the second
 * array's indices by a count the caller gives, so they still point at the right vertex or bone in
 * the merged arrays. The other overloads copy elements unchanged. Inputs are never modified, and a
 * null array throws.
 */
using UnityEngine;
using System;

[Serializable]
public class ArrayHelpers
{

	/// <summary>
	/// verts1Length must be the vertex count of the first mesh, not arr1.Length. For example, arr1
	/// [0,1,2] with verts1Length 3 and arr2 [0,1,2] gives [0,1,2,3,4,5].
	/// </summary>
	public static int[] ConcatTriangles(int[] arr1,int verts1Length, int[] arr2)
	{
		int[] result = new int[arr1.Length+arr2.Length];
		
		for(int i=0;i<arr1.Length;i++)
		{
			result[i] = arr1[i];
		}
		
		for(int i=0;i<arr2.Length;i++)
		{
			result[i+arr1.Length] = arr2[i]+verts1Length;
		}
		
		return result;
	}

	/// <summary>
	/// Each of the four bone indices of every second-array weight is shifted by bones1Length,
	/// including slots whose weight is zero; the weights themselves are kept as they are.
	/// </summary>
	public static BoneWeight[] ConcatBoneWeights(BoneWeight[] arr1, int bones1Length, BoneWeight[] arr2)
	{
		BoneWeight[] result = new BoneWeight[arr1.Length+arr2.Length];
		
		for(int i=0; i<arr1.Length; i++)
		{
			result[i] = arr1[i];
		}
		
		for(int i=0; i<arr2.Length; i++)
		{
			// BoneWeight is a struct, so this copy is edited in place inside the result array.
			result[i+arr1.Length] = arr2[i];
			result[i+arr1.Length].boneIndex0 = result[i+arr1.Length].boneIndex0 + bones1Length;
			result[i+arr1.Length].boneIndex1 = result[i+arr1.Length].boneIndex1 + bones1Length;
			result[i+arr1.Length].boneIndex2 = result[i+arr1.Length].boneIndex2 + bones1Length;
			result[i+arr1.Length].boneIndex3 = result[i+arr1.Length].boneIndex3 + bones1Length;
		}
		
		return result;
	}

	/// <summary>
	/// This and the remaining overloads concatenate without altering any element.
	/// </summary>
	public static Matrix4x4[] Concat( Matrix4x4[] arr1, Matrix4x4[] arr2)
	{
		
		Matrix4x4[] result = new Matrix4x4[arr1.Length+arr2.Length];
		for(int i=0;i<arr1.Length;i++)
		{
			result[i] = arr1[i];
		}
		
		for(int i=0;i<arr2.Length;i++)
		{
			result[i+arr1.Length] = arr2[i];
		}
		
		return result;
	}

	public static Transform[] Concat( Transform[] arr1, Transform[] arr2)
	{
		
		Transform[] result = new Transform[arr1.Length+arr2.Length];
		for(int i=0;i<arr1.Length;i++)
		{
			result[i] = arr1[i];
		}
		
		for(int i=0;i<arr2.Length;i++)
		{
			result[i+arr1.Length] = arr2[i];
		}
		
		return result;
	}

	public static Vector2[] Concat(Vector2[] arr1, Vector2[] arr2)
	{
		
		Vector2[] result = new Vector2[arr1.Length+arr2.Length];
		for(int i=0;i<arr1.Length;i++)
		{
			result[i] = arr1[i];
		}
		
		for(int i=0;i<arr2.Length;i++)
		{
			result[i+arr1.Length] = arr2[i];
		}
		
		return result;
	}

	public static Vector3[] Concat(Vector3[] arr1, Vector3[] arr2)
	{
		Vector3[] result = new Vector3[arr1.Length+arr2.Length];
		for(int i=0;i<arr1.Length;i++)
		{
			result[i] = arr1[i];
		}
		
		for(int i=0;i<arr2.Length;i++)
		{
			result[i+arr1.Length] = arr2[i];
		}
		
		return result;
	}

	public static Vector4[] Concat(Vector4[] arr1, Vector4[] arr2)
	{
		
		Vector4[] result = new Vector4[arr1.Length+arr2.Length];
				
		for(int i=0;i<arr1.Length;i++)
		{
			result[i] = arr1[i];
		}
		
		for(int i=0;i<arr2.Length;i++)
		{
			result[i+arr1.Length] = arr2[i];
		}
		
		return result;
	}

	public static Color[] Concat(Color[] arr1, Color[] arr2)
	{
		
		Color[] result = new Color[arr1.Length+arr2.Length];
				
		for(int i=0;i<arr1.Length;i++)
		{
			result[i] = arr1[i];
		}
		
		for(int i=0;i<arr2.Length;i++)
		{
			result[i+arr1.Length] = arr2[i];
		}
		
		return result;
	}
}
