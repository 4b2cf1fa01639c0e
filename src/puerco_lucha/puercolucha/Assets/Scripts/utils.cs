/*
 * Static helpers converting between Unity Color and hue, saturation and brightness, all in 0 to 1,
 * with hue stored as degrees divided by 360.
 */
using UnityEngine;

public static class utils {
	public static Vector3 MakeHSB( Color c ){
		float mn= Mathf.Min(c.r,Mathf.Min(c.g,c.b));
		float mx= Mathf.Max(c.r,Mathf.Max(c.g,c.b));
		float delta=mx-mn;
		float h=0;
		float s=0;
		float v=mx;
		// The red-max case splits on g versus b to keep hue within 0 to 360. For example,
		// (1,0,0.5) gives 60*(-0.5)+360 = 330, so x is about 0.917. Equal channels land here with
		// delta 0 and give hue 0.
		if (mx==c.r){
			if(c.g>=c.b)
			{
				if (delta==0 ){
					h=0;    
				}else{
					h = 60 * (c.g-c.b)/delta;     
				}
			}else if(c.g<c.b)
			{
				h = 60 * (c.g-c.b)/delta+360;
			}    
		}else if (mx == c.g)
		{
			h= 60*(c.b-c.r)/delta+120;
		}
		else if (mx == c.b){
			h= 60*(c.r-c.g)/delta+240;
		}
		if(mx == 0){
			s=0;
		}else{
			s = 1-mn/mx;
		}
		return new Vector3( h/360,s,v);
	}
	public static Color MakeColor( Vector3 hsb ){
		return MakeColor(new Vector4(hsb.x,hsb.y,hsb.z,1));
	}

	// Assumes h, s, b,a are all between 0 and 1.
	// Returns r,g,b in the range [0, 1].
	public static Color MakeColor( Vector4 hsba ){
		float red = hsba.z;
		float green = hsba.z;
		float blue = hsba.z;
		if ( hsba.y > 0 ){
			// i picks the 60-degree sector and f the position within it. Hue 0.5 gives h 3 and f
			// 0, so full s and b yield cyan (0,1,1). i of 0 and of 6 (hue 1) share the final
			// branch.
			float h = hsba.x * 360.0f / 60.0f;
			
			int i = Mathf.FloorToInt( h );
			float f = h - (float)i;
			float d = hsba.z * (1-hsba.y);
			float e = hsba.z * (1-hsba.y * f);
			float g = hsba.z * (1-hsba.y * (1-f));
			
			if ( i == 1 ){
				red = e;
				green = hsba.z;
				blue = d;    
			}else if ( i == 2 ){
				red = d;
				green = hsba.z;
				blue = g;
			}else if( i == 3 ){
				red = d;
				green = e;
				blue = hsba.z;
				
			}else if( i == 4 ){
				red = g;
				green = d;
				blue = hsba.z;
			}else if( i == 5 ){
				red = hsba.z;
				green = d;
				blue = e;
			}else{
				red = hsba.z;
				green = g;
				blue = d;
			}
		}
		return new Color( red, green, blue, hsba.w );
	}
}
