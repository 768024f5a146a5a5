/*
 * Singleton that keeps named float and int values encrypted in memory as Base64 strings, so they
 * can be read, set or incremented by name. Every write formats the number with the invariant
 * culture and encrypts it. Every read decrypts the string and parses it back, and a name that was
 * never set reads as 0. Encrypt and Decrypt are static and use Rijndael with PKCS7 padding and the
 * same fixed key and IV on each call.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

[Serializable]
public class Protected : MonoBehaviour
{
	public Hashtable hashFloats = new Hashtable();
	public Hashtable hashInts = new Hashtable();

	[NonSerialized]
	public static Protected instance;

	static string k1 = @"IV_PLACEHOLDER16";
	static string k2 = @"KEY_PLACEHOLDER_32_CHARACTERS___";

	public virtual void Awake()
	{
		if ( instance != null )
			Destroy( gameObject );
		else
		{
			instance = this;
			transform.parent = null;
			DontDestroyOnLoad( gameObject );
		}
	}

	/// <summary>
	/// Decrypts and parses the current value, adds value and stores the sum; an unset name simply
	/// stores value. Returns the new total.
	/// </summary>
	public virtual float AddToFloat(string name, float value)
	{
		if ( hashFloats[name] != null )
			return SetFloat( name, float.Parse( Decrypt( (string)hashFloats[name] ), System.Globalization.CultureInfo.InvariantCulture.NumberFormat ) + value );
		else
			return SetFloat( name, value );
	}

	public virtual float SetFloat( string name, float value )
	{
		// The invariant culture keeps the decimal point stable, so Parse in the getters reads it
		// back regardless of locale.
		hashFloats[name] = Encrypt( value.ToString( System.Globalization.CultureInfo.InvariantCulture.NumberFormat ) );
		return value;
	}

	public virtual float GetFloat( string name )
	{
		string result = (string)hashFloats[name];
		
		// Missing or empty entries return 0 without decrypting.
		return String.IsNullOrEmpty( result ) ? 0 : float.Parse( Decrypt( result ), System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
	}

	public virtual int AddToInt(string name, int value)
	{
		if ( hashInts[name] != null )
			return SetInt( name, int.Parse( Decrypt( (string)hashInts[name] ), System.Globalization.CultureInfo.InvariantCulture.NumberFormat ) + value );
		else
			return SetInt( name, value );
	}

	public virtual int SetInt( string name, int value )
	{
		hashInts[name] = Encrypt( value.ToString( System.Globalization.CultureInfo.InvariantCulture.NumberFormat ) );
		return value;
	}

	public virtual int GetInt( string name )
	{
		string result = (string)hashInts[name];
		
		return String.IsNullOrEmpty( result ) ? 0 : int.Parse( Decrypt( result ), System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
	}

	/// <summary>
	/// Text is encoded as UTF-16 before encryption, and the ciphertext is returned as Base64. Null
	/// or empty input returns an empty string.
	/// </summary>
	public static string Encrypt(string data)
	{
		if (string.IsNullOrEmpty(data))
		{
			return string.Empty;
		}
		else
		{
			var rijndael = Rijndael.Create();
			rijndael.Padding = PaddingMode.PKCS7;
			rijndael.IV = Encoding.ASCII.GetBytes(k1);
			rijndael.Key = Encoding.ASCII.GetBytes(k2);
			var inputBuffer = Encoding.Unicode.GetBytes(data);
			var memoryStream = new MemoryStream();
			var cryptoStream = new CryptoStream(memoryStream, rijndael.CreateEncryptor(), CryptoStreamMode.Write);
			cryptoStream.Write(inputBuffer, 0, inputBuffer.Length);
			// FlushFinalBlock writes the last padded block; without it the output would be
			// truncated.
			cryptoStream.FlushFinalBlock();
			cryptoStream.Close();
			var outputBuffer = memoryStream.ToArray();
			memoryStream.Close();
			return Convert.ToBase64String(outputBuffer);
		}
	}

	public static string Decrypt(string data)
	{
		if (string.IsNullOrEmpty(data))
		{
			return string.Empty;
		}
		else
		{
			// Reverses Encrypt. Input that is not Base64 throws FormatException, and fewer than 8
			// decoded bytes throws ArgumentException.
			var inputByteArray = Convert.FromBase64String(data);
			if (inputByteArray.Length < 8)
				throw new ArgumentException("Invalid input data");
			var rijndael = Rijndael.Create();
			rijndael.Padding = PaddingMode.PKCS7;
			rijndael.IV = Encoding.ASCII.GetBytes(k1);
			rijndael.Key = Encoding.ASCII.GetBytes(k2);
			var memoryStream = new MemoryStream();
			var cryptoStream = new CryptoStream(memoryStream, rijndael.CreateDecryptor(), CryptoStreamMode.Write);
			cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
			cryptoStream.FlushFinalBlock();
			cryptoStream.Close();
			var outputBuffer = memoryStream.ToArray();
			memoryStream.Close();
			return Encoding.Unicode.GetString(outputBuffer);
		}
	}

	public virtual void Main()
	{
	}
}
