/*
 * Stores a colour as hue, saturation, value and alpha, converts to and from Unity's RGB Color, and
 * blends colours in HSV space. Hue is in degrees from 0 up to 360, and -1 marks a black or grey
 * colour that has no hue.
 */
using UnityEngine;
using System;

[Serializable]
public class ColorHSV
{
	public float h;
	public float s;
	public float v;
	public float a;
	
	public ColorHSV(float h, float s, float v)
	{
		this.h = h;
		this.s = s;
		this.v = v;
		a = 1;
	}
	
	public ColorHSV(float h, float s, float v, float a)
	{
		this.h = h;
		this.s = s;
		this.v = v;
		this.a = a;
	}

	public ColorHSV(Color color)
	{
		float min = Mathf.Min( Mathf.Min( color.r, color.g ), color.b );
		float max = Mathf.Max( Mathf.Max( color.r, color.g ), color.b );
		float delta = max - min;
		
		a = color.a;
		v = max;
		
		if ( !Mathf.Approximately( max, 0 ) )
			s = delta / max;
		else
		{
			s = 0;
			h = -1;
			return;
		}
		
		if ( Mathf.Approximately(min, max) )
		{
			v = max;
			s = 0;
			h = -1;
		}
		else
		{
			// The largest channel picks the sector. For example, (0,0,1) gives 4, which times 60
			// is 240. (1,0,0.5) gives -0.5, which becomes -30 and is wrapped to 330.
			if ( color.r == max )
				h = ( color.g - color.b ) / delta;
			else if ( color.g == max )
				h = 2 + ( color.b - color.r ) / delta;
			else
				h = 4 + ( color.r - color.g ) / delta;

			h *= 60;
			
			if ( !( h >= 0 ) )
				h += 360;
		}
	}
	
	public virtual Color ToColor()
	{
		
		// A saturation of exactly 0 ignores hue, so the -1 hue of a grey never reaches the sector
		// switch.
		if ( s == 0 )
			return new Color( v, v, v, a );
		
		float hh = h / 60;
		
		// Sectors 0 to 4 are matched explicitly. Sector 5 and any other value, such as 6 for a hue
		// of 360, fall to the default case.
		int i = ((int)Mathf.Floor(hh));
		
			float f = hh - i;
			float p = v * ( 1 - s );
			float q = v * ( 1 - s * f );
			float t = v * ( 1 - s * ( 1 - f ) );
			
			Color result = new Color( 0, 0, 0, a );

			switch ( i )
			{
				case 0:
					result.r = v;
					result.g = t;
					result.b = p;
					break;
				case 1:
					result.r = q;
					result.g = v;
					result.b = p;
					break;
				case 2:
					result.r = p;
					result.g = v;
					result.b = t;
					break;
				case 3:
					result.r = p;
					result.g = q;
					result.b = v;
					break;
				case 4:
					result.r = t;
					result.g = p;
					result.b = v;
					break;
				default:
					result.r = v;
					result.g = p;
					result.b = q;
					break;
			}
			return result;
	}
	
	public  override string ToString()
	 
	{
		return string.Format( "h: {0:0.00}, s: {1:0.00}, v: {2:0.00}, a: {3:0.00}", h, s, v, a );
	}
	
	/// <summary>
	/// Hue is interpolated numerically without wrapping, so 350 and 10 at t 0.5 give 180. A grey's
	/// -1 hue also enters the blend.
	/// </summary>
	public static ColorHSV Lerp(ColorHSV color1, ColorHSV color2, float t)
	 
	{
		return new ColorHSV( Mathf.Lerp( color1.h, color2.h, t ), Mathf.Lerp( color1.s, color2.s, t ), Mathf.Lerp( color1.v, color2.v, t ), Mathf.Lerp( color1.a, color2.a, t ) );

	}
	
	public static Color Lerp(Color color1, Color color2, float t)
	 
	{
		return ColorHSV.Lerp( new ColorHSV( color1 ), new ColorHSV( color2 ), t ).ToColor();
	}
}
