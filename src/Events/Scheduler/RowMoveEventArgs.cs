using System;
using DayPilot.Json;
using DayPilot.Web.Ui.Enums.Scheduler;

namespace DayPilot.Web.Ui.Events.Scheduler
{
    /// <summary>
    /// Describes a drag of one resource row onto another. It also performs the matching change to
    /// the resource tree when Move is called, which the constructor does not do. The constructor
    /// resolves source and target by the indexes the client sent, and parses the drop position.
    /// EventSource exposes the base class Source, which the Resource-typed Source property hides.
    /// </summary>
    public class RowMoveEventArgs : DayPilotEventArgs
    {
        readonly ResourceCollection Resources;

        internal RowMoveEventArgs(JsonData parameters, JsonData data, ResourceCollection resources)
        {
            Resources = resources;
            // Both lookups run through FindByIndex on the shared resource collection before the
            // position is parsed.
            Source = Resources.FindByIndex((int) parameters["source"]["index"]);
            Target = Resources.FindByIndex((int)parameters["target"]["index"]);
            Position = ParsePosition((string) parameters["position"]);
            Data = data;
        }

        public Resource Source { get; internal set; }
        public Resource Target { get; internal set; }
        public RowMovePosition Position { get; internal set; }

        public EventSource EventSource
        {
            get { return base.Source; }
            set { base.Source = value; }
        }

        RowMovePosition ParsePosition(string str)
        {
            // Lower-cases the input, so "Before" and "BEFORE" both match. A null string throws
            // NullReferenceException, and an unknown word throws ArgumentException.
            switch (str.ToLower())
            {
                case "before":
                    return RowMovePosition.Before;
                case "after":
                    return RowMovePosition.After;
                case "child":
                    return RowMovePosition.Child;
                case "forbidden":
                    return RowMovePosition.Forbidden;
            }

            throw new ArgumentException("Invalid RowMovePosition value.");
        }

        /// <summary>
        /// Changes the collections in place. Forbidden leaves the tree untouched.
        /// </summary>
        public void Move()
        {
            ResourceCollection SourceParent = Resources.FindParentCollection(Source); 
            ResourceCollection TargetParent = Resources.FindParentCollection(Target);

            // Example: if the parent holds [A,B,C,D], Source is B and Target is D, the position
            // starts at 3 and is lowered to 2. Before then removes B and inserts it at 2, giving
            // [A,C,B,D].
            int TargetPosition = TargetParent.IndexOf(Target);
            // Removing Source from above Target in the same parent shifts Target up by one.
            if (SourceParent == TargetParent && SourceParent.IndexOf(Source) < TargetPosition)
                TargetPosition--;

            switch (Position)
            {
                case RowMovePosition.Before:
                    SourceParent.Remove(Source);
                    TargetParent.Insert(TargetPosition, Source);
                    break;
                case RowMovePosition.After:
                    SourceParent.Remove(Source);
                    // After removal, a target in the last slot means the source is appended. In
                    // the example above, After gives position 2 in a list of 3, so B is added at
                    // the end: [A,C,D,B].
                    if (TargetPosition >= TargetParent.Count - 1)
                        TargetParent.Add(Source);
                    else
                        TargetParent.Insert(TargetPosition + 1, Source);
                    break;
                case RowMovePosition.Child:
                    // The source becomes the last child of the target, and the target is marked
                    // expanded.
                    SourceParent.Remove(Source);
                    Target.Children.Add(Source);
                    Target.Expanded = true;
                    break;
                case RowMovePosition.Forbidden:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
