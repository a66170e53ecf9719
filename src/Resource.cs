namespace DayPilot.Web.Ui
{
    /// <summary>
    /// A scheduler row. Markup declares it as &lt;x:Resource Name="..." Value="..." /&gt;.
    /// </summary>
    public class Resource
    {
        private readonly ResourceCollection children = new ResourceCollection();

        public Resource()
        {
        }

        public string Name { get; set; }

        public string Value { get; set; }

        public string Id
        {
            get { return Value; }
            set { Value = value; }
        }

        public string ToolTip { get; set; }

        public ResourceCollection Children
        {
            get { return children; }
        }
    }
}
