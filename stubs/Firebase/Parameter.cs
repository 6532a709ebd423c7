// Stand-in for Firebase.Analytics.Parameter: one named value of an analytics event.
namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; private set; }
        /// <summary>A string, long or double.</summary>
        public object Value { get; private set; }

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }
}
