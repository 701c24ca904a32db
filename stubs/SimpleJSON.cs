// Replacement for SimpleJSON, a JSON library: a node holding one value, as the store's player data
// passes it.
namespace SimpleJSON
{
    public class JSONNode
    {
        public virtual string Value { get; set; } = "";
        public int AsInt => int.TryParse(Value, out var i) ? i : 0;
    }

    public class JSONData : JSONNode
    {
        public JSONData(int value) { Value = value.ToString(); }
        public JSONData(string value) { Value = value; }
    }
}
