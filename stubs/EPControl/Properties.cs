// Stand-in for the form designer's library (EPControl) that loads this control: property storage,
// descriptors and their conversions, written from what this control calls.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace EPControl
{
	public struct stPropertySelection
	{
		public string sName;
		public object Value;
	}

	/// <summary>Holds the value of one property.</summary>
	[Serializable]
	public class clsProperty : ISerializable
	{
		protected object oValue;
		[NonSerialized]
		public IPerformer owner;

		public clsProperty()
		{
		}

		protected clsProperty(SerializationInfo info, StreamingContext context)
		{
			oValue = info.GetValue("v", typeof(object));
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("v", oValue);
		}

		/// <summary>Stores the value; returns false when the value is not accepted.</summary>
		public virtual bool setProperty(object v)
		{
			oValue = v;
			return true;
		}

		public virtual bool setProperty(object key, object v)
		{
			return setProperty(v);
		}

		public virtual object getCoreValue()
		{
			return oValue;
		}

		public virtual object getCoreValue(object key)
		{
			return getCoreValue();
		}

		public virtual object getValue()
		{
			return oValue;
		}

		public virtual bool IsMultipleValued()
		{
			return false;
		}

		public virtual string ToDispString()
		{
			return oValue == null ? "" : oValue.ToString();
		}

		public clsProperty Clone2()
		{
			return (clsProperty)MemberwiseClone();
		}

		public static int ToInt(object v)
		{
			if (v is IConvertible)
			{
				try { return Convert.ToInt32(v); }
				catch { }
			}
			return 0;
		}

		public static bool ToBool(object v)
		{
			if (v is IConvertible)
			{
				try { return Convert.ToBoolean(v); }
				catch { }
			}
			return false;
		}

		/// <summary>A Color, or an ARGB integer where 0 is Color.Empty.</summary>
		public static Color ToColor(object v)
		{
			if (v is Color) return (Color)v;
			int argb = ToInt(v);
			return argb == 0 ? Color.Empty : Color.FromArgb(argb);
		}

		/// <summary>Makes the performer the owner of each of its property objects.</summary>
		public static void AssignOwner(IPerformer performer)
		{
			IProperties props = (IProperties)performer;
			for (int i = 0; i < props.Count; i++)
			{
				props.GetDescObject(i).SetOwner(performer);
			}
		}
	}

	/// <summary>Describes one property and holds its property object.</summary>
	public class clsPropertyDesc
	{
		public const int ATTR_READONLY = 1;
		public const int ATTR_NOREADONLY = 2;
		public clsProperty objProperty;
		public bool bReadOnly;
		public bool bRuntimeReadOnly;
		public int nAttributes;

		public clsPropertyDesc()
		{
			clsInit();
		}

		public clsPropertyDesc(int index, bool common, object sample)
		{
			clsInit();
			objProperty.setProperty(sample);
		}

		/// <summary>Makes the property object.</summary>
		protected virtual void clsInit()
		{
			objProperty = new clsProperty();
		}

		public virtual int SelectIndex()
		{
			return -1;
		}

		public virtual stPropertySelection[] GetSelectionList()
		{
			return null;
		}

		public virtual bool allowInPlaceEditing()
		{
			return true;
		}

		public virtual string ToDispString()
		{
			return objProperty.ToDispString();
		}

		public virtual bool useSelectionDialog()
		{
			return false;
		}

		public virtual bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			return false;
		}

		public void SetOwner(IPerformer performer)
		{
			objProperty.owner = performer;
		}

		public clsPropertyDesc Clone2()
		{
			clsPropertyDesc d = (clsPropertyDesc)MemberwiseClone();
			d.objProperty = objProperty.Clone2();
			return d;
		}
	}

	public class clsPropBoolDesc : clsPropertyDesc
	{
		public clsPropBoolDesc(int index, bool common, object sample) : base(index, common, sample) { }
	}

	/// <summary>Conversion of a stored value; the descriptor keeps a plain clsProperty.</summary>
	public class clsPropPoint : clsProperty
	{
		public static Point ToPoint(object v)
		{
			return v is Point ? (Point)v : Point.Empty;
		}
	}

	public class clsPropPointDesc : clsPropertyDesc
	{
		public clsPropPointDesc(int index, bool common, object sample) : base(index, common, sample) { }
	}

	/// <summary>A cursor that saves as the name of one of the standard cursors.</summary>
	[Serializable]
	public class EPCursor : ISerializable
	{
		public Cursor cur;

		public EPCursor()
		{
			cur = Cursors.Default;
		}

		public EPCursor(Cursor c)
		{
			cur = c;
		}

		protected EPCursor(SerializationInfo info, StreamingContext context)
		{
			PropertyInfo pi = typeof(Cursors).GetProperty(info.GetString("name"), BindingFlags.Public | BindingFlags.Static);
			cur = pi != null ? (Cursor)pi.GetValue(null, null) : Cursors.Default;
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("name", ToString());
		}

		public override string ToString()
		{
			foreach (PropertyInfo pi in typeof(Cursors).GetProperties(BindingFlags.Public | BindingFlags.Static))
			{
				if (Equals(pi.GetValue(null, null), cur)) return pi.Name;
			}
			return "Default";
		}
	}

	/// <summary>Conversion of a stored value; the descriptor keeps a plain clsProperty.</summary>
	public class clsPropCursor : clsProperty
	{
		public static EPCursor ToEPCursor(object v)
		{
			if (v is EPCursor) return (EPCursor)v;
			if (v is Cursor) return new EPCursor((Cursor)v);
			return new EPCursor();
		}
	}

	public class clsPropCursorDesc : clsPropertyDesc
	{
		public clsPropCursorDesc(int index, bool common, object sample) : base(index, common, sample) { }
	}

	[Serializable]
	public class clsEPFont
	{
		public Font font;
		public Color color;

		public override string ToString()
		{
			return font == null ? "" : font.Name + ", " + font.SizeInPoints + "pt";
		}
	}

	/// <summary>Holds one clsEPFont, changed in place through getValue().</summary>
	[Serializable]
	public class clsPropFont : clsProperty
	{
		public clsPropFont()
		{
			oValue = new clsEPFont();
		}

		protected clsPropFont(SerializationInfo info, StreamingContext context) : base(info, context) { }

		public override bool setProperty(object v)
		{
			if (!(v is clsEPFont)) return false;
			oValue = v;
			return true;
		}

		public static clsEPFont ToEPFont(object v)
		{
			return v as clsEPFont ?? new clsEPFont();
		}
	}

	public class clsPropFontDesc : clsPropertyDesc
	{
		public clsPropFontDesc(int index, bool common, object sample) : base(index, common, sample) { }
		protected override void clsInit() { objProperty = new clsPropFont(); }
	}

	/// <summary>Conversion of a stored value; the descriptor keeps a plain clsProperty.</summary>
	public class clsPropRightToLeft : clsProperty
	{
		public static RightToLeft ToRightToLeft(object v)
		{
			return (RightToLeft)ToInt(v);
		}
	}

	public class clsPropRightToLeftDesc : clsPropertyDesc
	{
		public clsPropRightToLeftDesc(int index, bool common, object sample) : base(index, common, sample) { }
	}

	/// <summary>Conversion of a stored value; the descriptor keeps a plain clsProperty.</summary>
	public class PropDockStyle : clsProperty
	{
		public static DockStyle ToDockStyle(object v)
		{
			return (DockStyle)ToInt(v);
		}
	}

	public class PropDockStyleDesc : clsPropertyDesc
	{
		public PropDockStyleDesc(int index, bool common, object sample) : base(index, common, sample) { }
	}

	/// <summary>Conversion of a stored value; the descriptor keeps a plain clsProperty.</summary>
	public class clsPropBorderStyle : clsProperty
	{
		public static BorderStyle ToBorderStyle(object v)
		{
			return (BorderStyle)ToInt(v);
		}
	}

	public class clsPropBorderStyleDesc : clsPropertyDesc
	{
		public clsPropBorderStyleDesc(int index, bool common, object sample) : base(index, common, sample) { }
	}

	public class clsEPcolorDesc : clsPropertyDesc
	{
		public clsEPcolorDesc(int index, bool common, object sample) : base(index, common, sample) { }

		public override string ToDispString()
		{
			return clsProperty.ToColor(objProperty.getCoreValue()).Name;
		}
	}

	public class clsPropMultiLangStringDesc : clsPropertyDesc
	{
		public clsPropMultiLangStringDesc(int index, bool common, object sample) : base(index, common, sample) { }
	}

	/// <summary>Conversion of a stored value; the descriptor keeps a plain clsProperty.</summary>
	public class clsPropFile : clsProperty
	{
		/// <summary>The path of a stored file name; a relative name is taken from the current folder.</summary>
		public static string GetFilePath(string name)
		{
			return Path.GetFullPath(name);
		}
	}

	public class clsPropFileDesc : clsPropertyDesc
	{
		public string sTitle;
		public string sFilter;
		public clsPropFileDesc(int index, bool common, object sample) : base(index, common, sample) { }
	}

	public class PropImageIndexDesc : clsPropertyDesc
	{
		public ImageList imageList;
		public PropImageIndexDesc(int index, bool common, object sample) : base(index, common, sample) { }
	}
}
