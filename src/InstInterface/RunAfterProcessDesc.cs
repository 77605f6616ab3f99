/*
 * A plain holder for a process entry: a name, a path, and a checked flag.
 */
namespace InstInterface
{
    public class RunAfterProcessDesc
    {
        private string name;
        private string path;
        private bool check;

        public RunAfterProcessDesc() { }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        public bool Checked
        {
            get { return check; }
            set { check = value; }
        }
    }
}
