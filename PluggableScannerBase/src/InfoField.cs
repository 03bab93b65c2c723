using System;
using System.Collections.Generic;
using System.Linq;

namespace PluggableScannerBase
{
    /// <summary>
    /// Marks a field or property that is stored in an information file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    [System.ComponentModel.Localizable( false )]
    public class InfoField : Attribute
    {
        /// <summary>
        /// Tag path of the field in the info file, from the outermost element to the innermost one.
        /// </summary>
        public List<string> tags = new List<string>();

        /// <summary>
        /// Set the tags in the information file can be present with.
        /// Use \n to represent multiple tag values for a single field.
        /// </summary>
        /// <param name="tagsArr">
        /// Arguments can be a list of nested tags.
        /// Both valid XML with indentation and clear string representation.
        /// A list of strings that start with a &lt and end with a &gt.
        /// A list of strings that corresponds with its hierarchy, starting from the outermost brackets.
        /// Examples: 
        /// 1: InfoField(&lt;OuterMostField&gt;, &lt;InnerField&gt;, &lt;CurrentField&gt;)
        /// indicates:
        /// &lt;OuterMostField&gt;
        /// &lt;InnerField&gt;
        /// &lt;CurrentField&gt;&lt;/CurrentField&gt;
        /// &lt;/InnerField&gt;
        /// &lt;/OuterMostField&gt;
        /// 
        /// 2: InfoField(&quot;OuterMostField&quot;, &quot;InnerField&quot;, &quot;CurrentField&quot;)
        /// indicates:
        /// &lt;OuterMostField&gt;
        /// &lt;InnerField&gt;
        /// &lt;CurrentField&gt;&lt;/CurrentField&gt;
        /// &lt;/InnerField&gt;
        /// &lt;/OuterMostField&gt;
        /// </param>
        public InfoField( params string[] tagsArr )
        {
            // An empty argument list leaves no tags, and nTags is zero.
            tags.AddRange( tagsArr );
        }

        /// <summary>
        /// Number of tags for the current field.
        /// </summary>
        public int nTags
        {
            get
            {
                return tags.Count;
            }
        }

        public override string ToString()
        {
            return "Information Field.";
        }
    }
}
