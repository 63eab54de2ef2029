/*
 * Exposes the Java request options of the underlying library as .NET properties, most of which
 * read and write the wrapped object directly. Locale, TimeZone and EffectivePointInTime convert
 * between Java and .NET types, giving null, the Java default and zero each a matching .NET form.
 * ApplyEffectiveValues passes the Java objects of other option sets to the wrapped one.
 */
using System;
using com.lordarex.xcc ;
using java.math;
using System.Globalization ;
using QuadeLio.Util ;

namespace QuadeLio
{
	public class RequestOptions
	{
		private readonly com.lordarex.xcc.RequestOptions options;
	
		internal RequestOptions(com.lordarex.xcc.RequestOptions options)
		{
			this.options = options;
		}
		
		public RequestOptions() : this(new com.lordarex.xcc.RequestOptions())
		{
		}
	
		internal com.lordarex.xcc.RequestOptions JavaObject
		{
			get
			{
				return options;
			}
		}
	
		public virtual bool CacheResult
		{
			get
			{
				return options.getCacheResult();
			}
			set
			{
				options.setCacheResult(value);
			}
		}
		
		public virtual int MaxAutoRetry
		{
			get
			{
				return options.getMaxAutoRetry();
			}
			set
			{
				options.setMaxAutoRetry(value);
			}
		}
		
		public virtual int AutoRetryDelayMillis
		{
			get
			{
				return options.getAutoRetryDelayMillis();
			}
			set
			{
				options.setAutoRetryDelayMillis(value);
			}
		}
		
		public virtual int ResultBufferSize
		{
			get
			{
				return options.getResultBufferSize();
			}
			set
			{
				options.setResultBufferSize(value);
			}
		}
		
		public virtual int TimeoutMillis
		{
			get
			{
				return options.getTimeoutMillis();
			}
			set
			{
				options.setTimeoutMillis(value);
			}
		}
		
		public virtual string RequestName
		{
			get
			{
				return options.getRequestName();
			}
			set
			{
				try 
				{
					options.setRequestName(value);
				}
				catch (System.Exception e)
				{
					throw QuadeLio.Exceptions.ExceptionMapper.MapException(e);
				}
    		}
		}
		
		public virtual CultureInfo Locale
		{
			get
			{
				java.util.Locale loc = options.getLocale();
				
				// Code to provide same semantics as the original Java.
				if (loc == null)
					return null;
				
				// The Java default locale maps to the current thread culture, rather than to a
				// culture built from its name.
				if (loc.equals(java.util.Locale.getDefault()))
				{
					return System.Threading.Thread.CurrentThread.CurrentCulture;
				}
				else
				{
					// Any other locale becomes a culture name made of the language alone, or
					// language-country when a country is set; for example, Java fr with CA gives
					// fr-CA. CultureInfo throws if .NET does not recognise the name.
					string cultureName;
					if (loc.getCountry() == "")
						cultureName = loc.getLanguage();
					else
						cultureName = loc.getLanguage() + "-" + loc.getCountry();

					return new CultureInfo(cultureName);
				}
			}
			set
			{
				options.setLocale((value == null) ? null : convertToLocale(value));
			}
		}
		
		private static java.util.Locale convertToLocale(CultureInfo locale)
		{
			// Splits the culture name at its first dash: de-CH gives country CH, and a name with
			// no dash, such as de, gives an empty country. The language comes from
			// TwoLetterISOLanguageName rather than from the name prefix.
			string language = locale.TwoLetterISOLanguageName;
			int dash = locale.Name.IndexOf("-");
			string country = (dash < 0) ? "" : locale.Name.Substring(dash + 1);
			return new java.util.Locale(language, country);

		}
		
		public virtual System.TimeZone TimeZone
		{
			get
			{
				java.util.TimeZone tz = options.getTimeZone();
				
				// copyied from Java code.
				if (tz == null)
					return null;
				
				// Compares the zone ID with the Java default zone, which maps to the .NET local
				// zone. Any other Java zone is wrapped in JTimeZoneDecorator, so the setter can
				// unwrap it again.
				if (tz.getID().Equals(java.util.TimeZone.getDefault().getID()))
					return System.TimeZone.CurrentTimeZone;
				else
					return new JTimeZoneDecorator(tz);
			}
		
			set
			{
				if (value == null)
				{
					options.setTimeZone(null);
				}
				else if (value == System.TimeZone.CurrentTimeZone)
				{
					// The comparison is by reference, so only the object returned by
					// CurrentTimeZone maps back to the Java default zone.
					options.setTimeZone(java.util.TimeZone.getDefault());
				}
				else if (value is JTimeZoneDecorator)
				{
					options.setTimeZone(((JTimeZoneDecorator) value).timeZone);
				}
				else
				{
					// Any other zone becomes a fixed-offset Java zone with no daylight rules,
					// named by StandardName and using the offset in effect at this moment. For
					// example, an offset of +05:30 gives 19,800,000 milliseconds.
					options.setTimeZone(new java.util.SimpleTimeZone(
						(int) (value.GetUtcOffset(System.DateTime.Now).Ticks / TimeSpan.TicksPerMillisecond),
						value.StandardName
						));
				}
			}
		}
		
		public virtual ulong EffectivePointInTime
		{
			get
			{
				// Zero means no point in time in both directions: a null Java value reads as 0,
				// and setting 0 stores null.
				BigInteger pit = options.getEffectivePointInTime();
				if (pit == null)
				{
					return 0;
				}
				else 
				{
					// Other values pass through decimal text, so a Java value above ulong.MaxValue
					// makes Parse throw OverflowException.
					return ulong.Parse(pit.ToString());
				}
			}
			set
			{
				options.setEffectivePointInTime((value == 0) ? null : new BigInteger(value.ToString()));
			}
		
		}
		
		public virtual int RequestTimeLimit
		{
			get
			{
				return options.getRequestTimeLimit();
			}
			set
			{
				options.setRequestTimeLimit(value);
			}
		}

		public virtual void ApplyEffectiveValues(RequestOptions[] others)
		{
			// Unwraps each option set into a Java array in the same order and passes the array to
			// the wrapped object.
			com.lordarex.xcc.RequestOptions[] xccs = new com.lordarex.xcc.RequestOptions[others.Length];
			
			for (int i=0; i < others.Length; i++)
			{
				xccs[i] = others[i].JavaObject;
			}
			
			options.applyEffectiveValues(xccs);
		}
	} // RequestOptions
}   // QuadeLio
