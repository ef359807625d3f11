/*
 * Mutable name/value pair that the query and signing helpers sort and serialize; the constructor
 * sets both fields, and the properties can change them later.
 */
namespace Britetro.ServiceSDK.Data
{
    public sealed class Parameter
    {
        private string name;
        private string value;

        public Parameter(string _name, string _value)
        {
            name = _name;
            value = _value;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }
}
