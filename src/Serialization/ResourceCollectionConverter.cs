/*
 * Lets a ResourceCollection be stored as a single string and rebuilt from it, including nested
 * child resources. Each resource becomes a URL-encoded list of name, tool tip, id and a children
 * string, and the list of resources is URL-encoded again. ConvertTo and ConvertFrom both recurse
 * into children, so a tree of any depth nests one encoded string inside another. ConvertFrom reads
 * that string back by splitting on '&' at each level.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;

using DayPilot.Utils;


namespace DayPilot.Web.Ui.Serialization {
	public class ResourceCollectionConverter : TypeConverter{

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string)) {
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string)) {
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string source = value as string;
			if (source == null) {
				return base.ConvertFrom(context, culture, value);
			}
			// The empty string maps to an empty collection, which also ends the recursion for
			// resources whose children field is empty.
			if (source == String.Empty) {
				return new ResourceCollection();
			}
			
			string[] resArray = source.Split('&');
	
			ResourceCollection resources = new ResourceCollection();
			foreach (string resource in resArray) {
				// Each piece is decoded once more and must split into at least four fields in the
				// order name, tool tip, id, children, or the indexing below throws.
				string[] fields = Encoder.UrlDecode(resource).Split('&');
				Resource res = new Resource();
				res.Name = Encoder.UrlDecode(fields[0]);
				res.ToolTip = Encoder.UrlDecode(fields[1]);
				res.Id = Encoder.UrlDecode(fields[2]);

				// The children field is parsed by this same method, so nesting depth in the string
				// matches depth in the tree.
				ResourceCollection children = (ResourceCollection) ConvertFrom(context, culture, Encoder.UrlDecode(fields[3]));
				foreach (Resource child in children) {
					res.Children.Add(child);
				}

				resources.Add(res);
			}
			
			
			return resources;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// A null destination type throws, unlike a null or foreign value, which falls through
			// to the base converter.
			if (destinationType == null) {
				throw new ArgumentException("destinationType");
			}
			ResourceCollection source = value as ResourceCollection;
			if (source == null) return base.ConvertTo(context,culture,value,destinationType);
        
			// In design mode only a placeholder is shown, so nothing is serialized.
			if (source.designMode) {
				return "(Collection)";
			}
        
			ArrayList resArray = new ArrayList();
			foreach (Resource res in source) {
				ArrayList resInfoArray = new ArrayList();
				resInfoArray.Add(res.Name);
				resInfoArray.Add(res.ToolTip);
				resInfoArray.Add(res.Id);
				if (res.Children != null) {
					// Copies the parent's flag so the recursive call takes the same branch as this
					// one.
					res.Children.designMode = source.designMode;
					string childrenString = (string) ConvertTo(context,culture,res.Children,destinationType);
					resInfoArray.Add(childrenString);
				}
				else {
					// A null child collection is written as an empty field, which ConvertFrom
					// reads back as no children.
					resInfoArray.Add("");
				}

				resArray.Add(Encoder.UrlEncode(resInfoArray));
			}
        
			return Encoder.UrlEncode(resArray);
		}
	}
}
