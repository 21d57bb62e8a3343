/*
 * Turns a grid of strings (rows of cells, like a spreadsheet) into a list of SimpleClass objects
 * and the SimpleAssociation objects that link them. Translate validates the grid, rewrites German
 * umlauts in place, and finds the header row by comparing cell prefixes with EXPECTED_HEADER. It
 * then walks the rows after the header in blocks, each starting at a row with a non-empty name
 * cell. Each block is gathered column by column into a dictionary keyed by the column constants
 * and turned into one SimpleClass. Only after every class exists does SetDependencies resolve
 * supertype, reference, aggregation and containment names against the whole list, so a name may
 * point to a class defined further down the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExcelToEcore.Model;
using ExcelToEcore.ModelSimple;

namespace ExcelToEcore.Interpreter
{
    /// <summary>
    /// Holds no per-call state; the only side effect is that Translate rewrites the cells of the
    /// list it is given.
    /// </summary>
    public static class StringToModelTranslator
    {
        /// <summary>
        /// Zero-based column positions within a definition row. They key both EXPECTED_HEADER and
        /// the per-class dictionary, so changing a value changes which column is read from every
        /// row.
        /// </summary>
        public static readonly int DEFINIION_ID = 0;
        public static readonly int DEFINIION_NAME = 1;
        public static readonly int DEFINIION_CATEGORY_PREDEF = 2;
        public static readonly int DEFINIION_CATEGORY_USERDEF = 3;
        public static readonly int DEFINIION_GENERALISATION = 4;
        public static readonly int DEFINIION_SPECIALISATION = 5;
        public static readonly int DEFINIION_CONTAINED_IN = 6;
        public static readonly int DEFINIION_CONTAINED_CONTENT = 7;
        public static readonly int DEFINIION_AGGREGATION_IN = 8;
        public static readonly int DEFINIION_AGGREGATION_CONTENT = 9;
        public static readonly int DEFINIION_REFERENCES = 10;
        public static readonly int DEFINIION_ATTRIBUTES = 11;

        /// <summary>
        /// Expected header text per column, matched as a prefix. Its Count (12) is also the minimum
        /// row width enforced by CheckConsistency and the number of leading cells inspected when
        /// searching for the header.
        /// </summary>
        public static readonly Dictionary<int,string> EXPECTED_HEADER = new Dictionary<int,string>
        {
            {DEFINIION_ID,"ID"},
            {DEFINIION_NAME,"Element"},
            {DEFINIION_CATEGORY_PREDEF,"Kategorien vordefiniert"},
            {DEFINIION_CATEGORY_USERDEF,"Kategorien"},
            {DEFINIION_GENERALISATION,"Generalisierungen"},
            {DEFINIION_SPECIALISATION,"Spezialisierungen"},
            {DEFINIION_CONTAINED_IN,"Teil von exklusiv"},
            {DEFINIION_CONTAINED_CONTENT,"Teile exklusiv"},
            {DEFINIION_AGGREGATION_IN,"Teil von nicht exklusiv"},
            {DEFINIION_AGGREGATION_CONTENT,"Teile nicht exklusiv"},
            {DEFINIION_REFERENCES,"Referenzen"},
            {DEFINIION_ATTRIBUTES,"Eigenschaften"}
        };

        public static readonly string DEFINITION_ATTRIBUTE_SEPARATOR = "|";

        /// <summary>
        /// Builds a fresh dictionary with one empty list per column constant, so
        /// ExtractClassDefinitionElements can add to any key without checking it exists. A new
        /// instance per block keeps classes from sharing lists.
        /// </summary>
        private static Dictionary<int, List<string>> GetEmptyClassDictionary()
        {
            return new Dictionary<int, List<string>>
            {
                { DEFINIION_ID,new List<string>() },
                { DEFINIION_NAME,new List<string>() },
                { DEFINIION_CATEGORY_PREDEF,new List<string>() },
                { DEFINIION_CATEGORY_USERDEF,new List<string>() },
                { DEFINIION_GENERALISATION, new List<string>() },
                { DEFINIION_SPECIALISATION,new List<string>() },
                { DEFINIION_CONTAINED_IN,new List<string>()},
                { DEFINIION_CONTAINED_CONTENT, new List<string>() },
                { DEFINIION_AGGREGATION_IN ,new List<string>()},
                { DEFINIION_AGGREGATION_CONTENT,new List<string>() },
                { DEFINIION_REFERENCES ,new List<string>()},
                { DEFINIION_ATTRIBUTES, new List<string>() }
            };
        }

        /// <summary>
        /// Returns (null, null) when no row matches the header. Throws from CheckConsistency on
        /// null, empty or ragged input. The caller's list is modified by the umlaut replacement.
        /// </summary>
        public static (List<SimpleClass>, List<SimpleAssociation>) Translate(List<List<string>> input)
        {
            // Validation must run first: ReplaceUmlaut and the fixed column indexing below assume
            // no null rows and at least 12 cells in every row.
            CheckConsistency(input);
            // Replacement happens before header matching and before names are read, so class names
            // and the names that refer to them are compared in their rewritten form, e.g. "Länge"
            // becomes "Laenge" in both places.
            ReplaceUmlaut(input);

            int headerrows = 0;
            bool headerfound = false;
            foreach (var row in input)
            {
                // Only the first 12 cells are compared; any extra columns to the right are ignored
                // during the header search.
                var headertry = row.Take(EXPECTED_HEADER.Count).ToList();
                // A row with an empty cell among its first 12 is skipped for matching but still
                // counted in headerrows.
                if (headertry.All(x => { return !string.IsNullOrEmpty(x); }))
                {
                    // Each cell only has to start with the expected text, so a cell "Element
                    // (Name)" still matches "Element". The match is case-sensitive.
                    headerfound = headertry.Zip(EXPECTED_HEADER, (x, y) => { return x.StartsWith(y.Value); }).All(x => { return x; });
                }
                // The header row itself is counted, so after the break headerrows is the index of
                // the first data row; a header at index 2 gives 3.
                headerrows++;
                if (headerfound)
                {
                    break;
                }
            }

            if (headerfound)
            {
                List<SimpleClass> classlist = new List<SimpleClass>();
                // Each pass consumes one class block. The returned newIndex is always at least i +
                // 1, because the block ends only at a second named row, so the loop always
                // terminates.
                int i = headerrows;
                while (i < input.Count)
                {
                    (var definitionDict, var newIndex) = ExtractClassDefinitionElements(input, i);
                    classlist.Add(TransformIntoSimpleClass(definitionDict));
                    i = newIndex;
                }
                // Links are resolved only once every block has become a class; resolving earlier
                // would miss classes that are defined later.
                var simpleAssociations = SetDependencies(classlist);
                return (classlist,simpleAssociations);
            }

            return (null, null);
        }

        /// <summary>
        /// Once this passes, no row is null and all rows share a single width of at least 12. Rows
        /// of widths 12, 12 and 13 form two length groups and throw.
        /// </summary>
        private static void CheckConsistency(List<List<string>> input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }
            if (input.Count == 0)
            {
                throw new ArgumentException("The input contains no rows!");
            }
            var firstRow = input[0];
            // A null first row is treated as having zero cells and is rejected as empty.
            var columns = firstRow == null ? 0 : firstRow.Count;
            if (columns == 0)
            {
                throw new ArgumentException("The first row is empty!");
            }
            if (columns < EXPECTED_HEADER.Count)
            {
                throw new ArgumentException("Not enough entries per row!");
            }

            // Null rows count as length 0, so a null row next to a valid first row creates a
            // second length group and throws.
            if (input.Select(x => { return x == null ? 0 : x.Count; }).GroupBy(x => { return x; }).Count() != 1)
            {
                throw new ArgumentException("The rows have different lengths!");
            }
        }

        /// <summary>
        /// Rewrites each of the six German umlauts (upper and lower case) to its two-letter form,
        /// in place, in every cell. Other characters such as ß are left unchanged.
        /// </summary>
        private static void ReplaceUmlaut(List<List<string>> input)
        {
            foreach (var row in input)
            {
                for (int i = 0; i < row.Count; i++)
                {
                    var str = row[i];
                    if (str.Contains("Ä"))
                    {
                        str = str.Replace("Ä", "Ae");
                    }
                    if (str.Contains("ä"))
                    {
                        str = str.Replace("ä", "ae");
                    }
                    if (str.Contains("Ö"))
                    {
                        str = str.Replace("Ö", "Oe");
                    }
                    if (str.Contains("ö"))
                    {
                        str = str.Replace("ö", "oe");
                    }
                    if (str.Contains("Ü"))
                    {
                        str = str.Replace("Ü", "Ue");
                    }
                    if (str.Contains("ü"))
                    {
                        str = str.Replace("ü", "ue");
                    }
                    row[i] = str;
                }
            }
        }

        /// <summary>
        /// Collects the rows from indexStart up to, but not including, the next row whose name cell
        /// is non-empty. It returns the filled dictionary and the index where the next block
        /// starts, or input.Count at the end. Example: with names at rows 5 and 8 and blank names
        /// at rows 6 and 7, it collects rows 5 to 7 and returns 8. Only non-empty cells are added,
        /// so each list keeps row order without gaps. The ID column is never read.
        /// </summary>
        private static (Dictionary<int, List<string>>, int) ExtractClassDefinitionElements(List<List<string>> input, int indexStart)
        {
            var retValue = GetEmptyClassDictionary();

            int nameCounter = 0;
            int i = indexStart;
            for (; i < input.Count; ++i)
            {
                var row = input[i];

                // The first named row belongs to this block. The second one ends the block before
                // any of its cells are read, which leaves that row whole for the next call.
                if (!string.IsNullOrEmpty(row[DEFINIION_NAME]))
                {
                    nameCounter++;
                    if (nameCounter >= 2)
                    {
                        break;
                    }
                    else
                    {
                        retValue[DEFINIION_NAME].Add(row[DEFINIION_NAME]);
                    }
                }

                if (!string.IsNullOrEmpty(row[DEFINIION_CATEGORY_PREDEF]))
                {
                    retValue[DEFINIION_CATEGORY_PREDEF].Add(row[DEFINIION_CATEGORY_PREDEF]);
                }
                if (!string.IsNullOrEmpty(row[DEFINIION_CATEGORY_USERDEF]))
                {
                    retValue[DEFINIION_CATEGORY_USERDEF].Add(row[DEFINIION_CATEGORY_USERDEF]);
                }
                if (!string.IsNullOrEmpty(row[DEFINIION_GENERALISATION]))
                {
                    retValue[DEFINIION_GENERALISATION].Add(row[DEFINIION_GENERALISATION]);
                }
                if (!string.IsNullOrEmpty(row[DEFINIION_SPECIALISATION]))
                {
                    retValue[DEFINIION_SPECIALISATION].Add(row[DEFINIION_SPECIALISATION]);
                }
                if (!string.IsNullOrEmpty(row[DEFINIION_CONTAINED_IN]))
                {
                    retValue[DEFINIION_CONTAINED_IN].Add(row[DEFINIION_CONTAINED_IN]);
                }
                if (!string.IsNullOrEmpty(row[DEFINIION_CONTAINED_CONTENT]))
                {
                    retValue[DEFINIION_CONTAINED_CONTENT].Add(row[DEFINIION_CONTAINED_CONTENT]);
                }
                if (!string.IsNullOrEmpty(row[DEFINIION_AGGREGATION_IN]))
                {
                    retValue[DEFINIION_AGGREGATION_IN].Add(row[DEFINIION_AGGREGATION_IN]);
                }
                if (!string.IsNullOrEmpty(row[DEFINIION_AGGREGATION_CONTENT]))
                {
                    retValue[DEFINIION_AGGREGATION_CONTENT].Add(row[DEFINIION_AGGREGATION_CONTENT]);
                }
                if (!string.IsNullOrEmpty(row[DEFINIION_REFERENCES]))
                {
                    retValue[DEFINIION_REFERENCES].Add(row[DEFINIION_REFERENCES]);
                }
                if (!string.IsNullOrEmpty(row[DEFINIION_ATTRIBUTES]))
                {
                    retValue[DEFINIION_ATTRIBUTES].Add(row[DEFINIION_ATTRIBUTES]);
                }
            }

            return (retValue, i);
        }

        private static EUClass TransformIntoClass(Dictionary<int, List<string>> definitionElements)
        {
            EUClass cl;
            if (definitionElements[DEFINIION_GENERALISATION].Count > 0 && !string.IsNullOrEmpty(definitionElements[DEFINIION_GENERALISATION][0]))
            {
                cl = new EUClass(definitionElements[DEFINIION_NAME][0], definitionElements[DEFINIION_GENERALISATION][0], typeof(object));
            }
            else
            {
                cl = new EUClass(definitionElements[DEFINIION_NAME][0], typeof(object), null, false, false);
            }
            return cl;
        }

        /// <summary>
        /// Takes the first collected name as Name and the first generalisation as SupertypeName.
        /// Every attribute cell that parses is added, and unparseable ones are dropped silently.
        /// Reference, shared-part and exclusive-part names are copied as plain strings for
        /// SetDependencies to resolve. The category, specialisation and both "part of" columns are
        /// collected but not used here.
        /// </summary>
        private static SimpleClass TransformIntoSimpleClass(Dictionary<int, List<string>> definitionElements)
        {
            SimpleClass cl = new SimpleClass();
            cl.Name = definitionElements[DEFINIION_NAME][0];
            foreach (var attDef in definitionElements[DEFINIION_ATTRIBUTES])
            {
                var att = TransformIntoSimpleAttribute(attDef);
                if (att != null)
                {
                    cl.Attributes.Add(att);
                }
            }
            // Any generalisation cells after the first are ignored.
            if (definitionElements[DEFINIION_GENERALISATION].Count > 0)
            {
                cl.SupertypeName = definitionElements[DEFINIION_GENERALISATION][0];
            }
            if (definitionElements[DEFINIION_REFERENCES].Count > 0)
            {
                foreach (var attDef in definitionElements[DEFINIION_REFERENCES])
                {
                    cl.ReferenceNames.Add(attDef);
                }
            }
            if (definitionElements[DEFINIION_AGGREGATION_CONTENT].Count > 0)
            {
                foreach (var attDef in definitionElements[DEFINIION_AGGREGATION_CONTENT])
                {
                    cl.AggregationNames.Add(attDef);
                }
            }
            if (definitionElements[DEFINIION_CONTAINED_CONTENT].Count > 0)
            {
                foreach (var attDef in definitionElements[DEFINIION_CONTAINED_CONTENT])
                {
                    cl.ContainmentNames.Add(attDef);
                }
            }

            return cl;
        }

        /// <summary>
        /// Expects "name:type". Because empty pieces are removed, "laenge:int" and "laenge::int"
        /// both give two parts and succeed, while "a:b:c" or "laenge" return null. Nothing is
        /// trimmed, so "laenge : int" yields the name "laenge " and the type " int".
        /// </summary>
        private static SimpleAttribute TransformIntoSimpleAttribute(string definition)
        {
            string[] splittedDefinition = definition.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            if (splittedDefinition.Length != 2)
            {
                return null;
            }
            SimpleAttribute att = new SimpleAttribute();
            att.Name = splittedDefinition[0];
            SimpleAttributeType type = new SimpleAttributeType();
            type.SetTypeName(splittedDefinition[1]);
            att.TypeName = type;
            return att;
        }

        /// <summary>
        /// Resolves names into object links in three passes. It returns one association per
        /// resolved name, in creation order: all plain references first, then, class by class, the
        /// shared aggregations followed by the composite containments. Each lookup matches the
        /// exact name and takes the first class with that name. Unknown names create nothing and
        /// raise no error.
        /// </summary>
        private static List<SimpleAssociation> SetDependencies(IList<SimpleClass> classes)
        {
            var retValue = new List<SimpleAssociation>();
            if (classes == null)
            {
                return retValue;
            }
            // Without classes nothing is linked. A lone class can still refer to itself.
            if (classes.Count() < 1)
            {
                return retValue;
            }
            for (int i = 0; i < classes.Count(); ++i)
            {
                // A SuperType is set only when none is present yet and a class with exactly that
                // name exists; otherwise SuperType stays null.
                if (classes[i].SuperType == null && classes[i].SupertypeName != null)
                {
                    var super = classes.FirstOrDefault(x => { return x.Name == classes[i].SupertypeName; });
                    if (super != null)
                    {
                        var supertypeconn = new SupertypeConnection();
                        supertypeconn.Supertype = super;
                        classes[i].SuperType = supertypeconn;
                    }
                }
            }
            for (int i = 0; i < classes.Count(); ++i)
            {
                // A class whose References list is already non-empty is skipped entirely in this
                // pass.
                if (classes[i].ReferenceNames.Count > 0 && classes[i].References.Count == 0)
                {
                    foreach (var refname in classes[i].ReferenceNames)
                    {
                        var refclass = classes.FirstOrDefault(x => { return x.Name == refname; });
                        if (refclass != null)
                        {
                            SimpleAssociation association = new SimpleAssociation();
                            SimpleAssociationEnd end1 = new SimpleAssociationEnd();
                            end1.EndType = classes[i];
                            association.OwnedEnd = end1;
                            SimpleAssociationEnd end2 = new SimpleAssociationEnd();
                            end2.EndType = refclass;
                            association.OtherEnd = end2;
                            association.OtherEndType = AggregationType.NONE;
                            SimpleReference reference = new SimpleReference();
                            // The reference is named after the target class in lower case, so
                            // "Motor" becomes "motor". Two references to the same class therefore
                            // get the same name.
                            reference.Name = refclass.Name.ToLower();
                            reference.TypeId = refclass.Id;
                            reference.AssociationId = association.Id;
                            association.SetMemberEnd(reference.Id, end1.Id);
                            classes[i].References.Add(reference);
                            retValue.Add(association);
                        }
                    }
                }
            }
            // Shared aggregations (AggregationType.SHARED, "shared") and exclusive containments
            // (COMPOSITE, "composite") go into the same References list as plain references. They
            // differ only in their aggregation type and the association's OtherEndType.
            for (int i = 0; i < classes.Count(); ++i)
            {
                if (classes[i].AggregationNames.Count > 0)
                {
                    foreach (var refname in classes[i].AggregationNames)
                    {
                        var refclass = classes.FirstOrDefault(x => { return x.Name == refname; });
                        if (refclass != null)
                        {
                            SimpleAssociation association = new SimpleAssociation();
                            SimpleAssociationEnd end1 = new SimpleAssociationEnd();
                            end1.EndType = classes[i];
                            association.OwnedEnd = end1;
                            SimpleAssociationEnd end2 = new SimpleAssociationEnd();
                            end2.EndType = refclass;
                            association.OtherEnd = end2;
                            association.OtherEndType = AggregationType.SHARED;
                            SimpleAggregation agg = new SimpleAggregation();
                            agg.AggregationType = "shared";
                            agg.Name = refclass.Name.ToLower();
                            agg.TypeId = refclass.Id;
                            agg.AssociationId = association.Id;
                            association.SetMemberEnd(agg.Id, end1.Id);
                            classes[i].References.Add(agg);
                            retValue.Add(association);
                        }
                    }
                }
                // Containments are processed right after the same class's aggregations, so in the
                // returned list each class's shared links come before its composite ones.
                if (classes[i].ContainmentNames.Count > 0)
                {
                    foreach (var refname in classes[i].ContainmentNames)
                    {
                        var refclass = classes.FirstOrDefault(x => { return x.Name == refname; });
                        if (refclass != null)
                        {
                            SimpleAssociation association = new SimpleAssociation();
                            SimpleAssociationEnd end1 = new SimpleAssociationEnd();
                            end1.EndType = classes[i];
                            association.OwnedEnd = end1;
                            SimpleAssociationEnd end2 = new SimpleAssociationEnd();
                            end2.EndType = refclass;
                            association.OtherEnd = end2;
                            association.OtherEndType = AggregationType.COMPOSITE;
                            SimpleAggregation agg = new SimpleAggregation();
                            agg.AggregationType = "composite";
                            agg.Name = refclass.Name.ToLower();
                            agg.TypeId = refclass.Id;
                            agg.AssociationId = association.Id;
                            association.SetMemberEnd(agg.Id, end1.Id);
                            classes[i].References.Add(agg);
                            retValue.Add(association);
                        }
                    }
                }
            }

            return retValue;
        }

    }
}
