using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// Represents sufficiently atomic UT information, that could be data
/// from a string
public class Atom {
  //---------------------------------------------------------------------------
  // Accessible data

  /// a string if undefined; it's a list of other Atoms if this had brackets;
  /// it can be a string, int, float, Atom, or List<Atom>
  public object value;

  /// name defaults to an empty string if undefined
  public string name = string.Empty;


  //---------------------------------------------------------------------------
  // Constructors

  public Atom() {
  }

  public Atom(object value) {
    SetContent(value);
  }

  public Atom(string name, object value) {
    this.name = name;
    SetContent(value);
  }


  //---------------------------------------------------------------------------
  // Accessors / mutators

  /// value as a list, null if it's not a list
  public List<Atom> AsList {
    get { return value is List<Atom> ? (List<Atom>)value : null; }
  }

  /// returns the value of this atom, if it could become type T
  public object CastTo<T>() {
    var t = typeof(T);

    if (t == typeof(bool)) return (bool)this;
    if (t == typeof(int)) return (int)this;
    if (t == typeof(float)) return (float)this;
    if (t == typeof(double)) return (double)this;
    if (t == typeof(string)) return (string)this;
    if (t == typeof(Atom)) return this;

    // else: return usual data
    return (T)this.value;
  }

  public List<T> ToList<T>() {
    // Casts each child's raw value directly, without conversion. Children parsed from text hold
    // strings, so this works only when T matches the stored type.
    return AsList.Select(i => (T)i.value).ToList();
  }

  public Dictionary<string, T> ToDictionary<T>() {
    Dictionary<string, T> dict = new Dictionary<string, T>();
    var list = this.AsList;
    foreach(var o in list) {
      // Children with the same name overwrite earlier ones, so the last one wins. Unnamed children
      // all share the empty-string key.
      dict[o.name] = (T)o.CastTo<T>();
    }
    return dict;
  }

  public Atom this[string key] {
    get {
      if (this == null) {
        return null;
      }
      return Get(key);
    }
  }


  /// Sets the value of this atom, accepting basic types. Vectors and
  /// lists are unpacked into appropriate lists. Dictionaries are converted
  /// to Atoms, and their name keys kept
  public void SetContent(object set) {
    if (set == null) {
      return;
    }

    // Basic types and Atom lists are stored as they are, without copying. Because List<Atom> is
    // caught here, the later List<Atom> branch never runs.
    if (set is bool || set is int || set is float || set is double ||
        set is string || set is Atom || set is List<Atom>) {
      value = set;

    } else if (set is Vector2) {
      // Vectors are stored as List<float>, which is the form the Vector2 and Vector3 conversions
      // read.
      value = new List<float>() { ((Vector2)set).x, ((Vector2)set).y };

    } else if (set is Vector3) {
      value = new List<float>() {
        ((Vector3)set).x, ((Vector3)set).y, ((Vector3)set).z };

    } else if (set is List<Atom>) {
      value = (set as List<Atom>).Select(o => new Atom(o)).ToList();

    } else if (set is List<object>) {
      value = (set as List<object>).Select(o => new Atom(o)).ToList();

    } else if (set is List<bool>) {
      value = (set as List<bool>).Select(o => new Atom(o)).ToList();

    } else if (set is List<int>) {
      value = (set as List<int>).Select(o => new Atom(o)).ToList();

    } else if (set is List<float>) {
      value = (set as List<float>).Select(o => new Atom(o)).ToList();

    } else if (set is List<double>) {
      value = (set as List<double>).Select(o => new Atom(o)).ToList();

    } else if (set is List<string>) {
      value = (set as List<string>).Select(o => new Atom(o)).ToList();

    } else if (set is Dictionary<string, Atom>) {
      // Each dictionary entry becomes a child atom named after its key. Order follows the
      // dictionary's enumeration order.
      value = (set as Dictionary<string, Atom>).Select(pair =>
          new Atom(pair.Key, pair.Value)).ToList();

    } else if (set is Dictionary<string, object>) {
      value = (set as Dictionary<string, object>).Select(pair =>
          new Atom(pair.Key, pair.Value)).ToList();

    } else if (set is Dictionary<string, bool>) {
      value = (set as Dictionary<string, bool>).Select(pair =>
          new Atom(pair.Key, pair.Value)).ToList();

    } else if (set is Dictionary<string, int>) {
      value = (set as Dictionary<string, int>).Select(pair =>
          new Atom(pair.Key, pair.Value)).ToList();

    } else if (set is Dictionary<string, float>) {
      value = (set as Dictionary<string, float>).Select(pair =>
          new Atom(pair.Key, pair.Value)).ToList();

    } else if (set is Dictionary<string, double>) {
      value = (set as Dictionary<string, double>).Select(pair =>
          new Atom(pair.Key, pair.Value)).ToList();

    } else if (set is Dictionary<string, string>) {
      value = (set as Dictionary<string, string>).Select(pair =>
          new Atom(pair.Key, pair.Value)).ToList();

    }
  }

  /// Returns true if the named atom exists within this atom
  public bool Has(string name) {
    // Has also matches a child whose value is the given text. This lets unnamed entries in a plain
    // list, such as [a, b], be found by their content.
    return AsList == null ? false :
      AsList.Any(a => a.name == name || (a.value as string) == name);
  }

  /// Returns true if the named atom exists within this atom and has
  /// a value 
  public bool HasValue(string name) {
    return AsList == null ? false :
      AsList.Any(a => a.name == name && a.value != null);
  }

  /// Returns the atom with its name equal to the string provided as arg
  public Atom Get(string name) {
    // if this is a single atom, return it
    if (this.value is Atom) {
      // An atom holding a single atom returns it for any key.
      return this.value as Atom;
    }

    // check if this atom is a list
    if (this.value is List<Atom>) {
      // if so, return the atom that has the referend name
      List<Atom> atoms = this.value as List<Atom>;
      foreach(Atom atom in atoms) {
        if (atom.name == name) {
          return atom;
        }
      }
    }

    // otherwise, else return null
    return null;
  }

  /// Returns the atom of type T with its name equal to the string provided as
  /// arg
  public T Get<T>(string name) {
    var item = Get (name);
    
    if (item != null) {
      return (T)item.value;
    }

    // A missing key gives default(T), for example 0 for int and null for string.
    return default (T);
  }

  //---------------------------------------------------------------------------
  // File reading / writing


  /// Options in parsing: strings, objects, and lists.
  /// 1. Start with a list event, and call AddAtom on each child element until
  ///    you hit the closing ']', then return the list.
  /// 2. Look for : input, starting a new name.
  /// 3. Look for \n and , as delineating declarations.
  /// 4. At the end of everything or a break, return this
  public static Atom Parse(string text) {
    // Parse builds a flat list of sibling atoms and wraps it in one unnamed atom. Nesting comes
    // only from recursing on the text between matching brackets.
    var list = new List<Atom>();
    var atom = new Atom();
    var eval = string.Empty;
    
    var length = text.Length;
    for(var i = 0; i < length; i++) {
      char letter = text[i];

      // parse and return a list if we hit an opening brace
      if (letter == '[') {
        // FindClosure needs the text to start at this '[' so that its first opening bracket is
        // this one.
        var substring = text.Substring(i);
        var subtext = FindClosure(substring);
        // The bracketed content becomes this atom's value as a list. Any name read before the '['
        // is kept.
        atom.value = Parse(subtext).AsList;
        // we skip ahead the distance of the closure and the opening and
        // closing braces, so that when the loop increments, we start
        // on the next character
        i += subtext.Length + 2 - 1;

        // add this atom to the list
        list.Add(atom);
        atom = new Atom();
        eval = string.Empty;

      } else if (letter == ':' && string.IsNullOrEmpty(atom.name)) {
        // if we hit a name token, like a colon, start associating
        // content with the opening token
        atom.name = eval.Trim();
        eval = string.Empty;

      } else if (letter == '\n' || letter == ',') {
        // An empty or whitespace-only eval adds nothing, so a blank line or a doubled comma never
        // creates an empty atom.
        if (!string.IsNullOrWhiteSpace(eval)) {
          atom.value = eval.Trim();
          list.Add(atom);
          atom = new Atom();
          // clear the evaluator, start a new atom
          eval = string.Empty;
        } else if (letter == '\n' && !string.IsNullOrEmpty(atom.name)) {
          // special case, where we have a newline with empty evaluation, but
          // a valid name token exists. This means that the stuff following
          // on subsequent lines until the next equivalent token is part of
          // the value of this atom
          var nextNewline = text.IndexOf('\n', i + 1);
          var nextBrace = text.IndexOf('[', i + 1);
          // When no bracket follows before the next line, the named atom is added with an empty
          // string value.
          if (nextBrace < 0 || (nextNewline >= 0 && nextNewline < nextBrace)) {
            atom.value = eval.Trim();
            list.Add(atom);
            atom = new Atom();
            eval = string.Empty;
          }
        }
      } else {
        eval += letter;
      }
    }

    // flush
    if (!string.IsNullOrWhiteSpace(eval)) {
      atom.value = eval.Trim();
      list.Add(atom);
    }
    return new Atom() { value = list };
  }

  /// Looks ahead to find where an opening brace pairs with its closing pair.
  /// Returns the string between the opening and closing brace
  private static string FindClosure(string text) {
    // Walks bracket by bracket, counting opens against closes, until the count returns to zero.
    // For "[a,[b]]c" the balance goes 1, 2, 1, 0 and the method returns "a,[b]".
    var length = text.Length;
    var firstOpen = text.IndexOf('[');
    var balance = 0;
    var i = 0;

    while(i < length) {
      var nextOpen = text.IndexOf('[', i);
      var nextClose = text.IndexOf(']', i);

      if (nextOpen >= 0 && nextOpen < nextClose) {
        balance += 1;
        i = nextOpen + 1;
      } else {
        balance -= 1;
        i = nextClose + 1;
      }

      // broken case
      if (i > length || nextClose < 0) { return string.Empty; }

      if (balance == 0) {
        // i is one past the matching ']', so this length leaves out both brackets.
        return text.Substring(firstOpen + 1, i - (firstOpen + 2));
      }
    }

    return string.Empty;
  }

  public string AsString() {
    // Depth -1 marks the root. The root prints without brackets or tabs, so the output of AsString
    // can be parsed back as a top-level list.
    return AsNestedString(-1);
  }

  private string AsNestedString(int depth) {
    var text = string.Empty;

    // name token exists?
    var hasName = !string.IsNullOrEmpty(name);
    // is this a list?
    var hasChildren = value is List<Atom>;

    // output our name token
    if (hasName) {
      text += CountTabs(depth) + name + ":";
    }

    // if it is a list, we go to a new line, and recurse down the tree
    if (hasChildren) {
      // A named list puts its name on its own line, with the bracket on the next line, indented to
      // the same depth.
      text += (hasName ? "\n" : string.Empty) + CountTabs(depth) +
        (depth >= 0 ? "[\n" : "");
      var valueList = value as List<Atom>;
      var count = valueList.Count;
      for(var i = 0; i < count; i++) {
        text += valueList[i].AsNestedString(depth + 1);
      }
      text += CountTabs(depth) + (depth >= 0 ? "]" : "");
    } else {
      // otherwise, we have content, so print it, and add an endline
      text += (string)this;
    }

    // The root drops its trailing newline, if it has one. Every nested entry ends with one
    // newline.
    return depth < 0 ? (text.EndsWith("\n") ? text.Substring(0, text.Length - 1) : text) :
        (text + "\n");
  }

  public string CountTabs(int depth) {
    var output = string.Empty;
    for (var i = 0; i < depth; i++) {
      output += '\t';
    }
    return output;
  }

  // Coerces your Atom to bool
  public static implicit operator bool(Atom self) {
    if (self == null) {
      return false;
    }
    if (self.value is bool) {
      return (bool)self.value;
    }
    // Any text containing 't' or 'y', case-insensitive, counts as true. So "true", "yes" and "t"
    // are true, and "false", "no" and "0" are false.
    var test = ((string)self).ToLower();
    return test.Contains("t") || test.Contains("y");
  }

  // Coerces your Atom to int
  public static implicit operator int(Atom self) {
    // Parsed text is always a string, so numbers from Parse reach int.Parse. Text that is not an
    // integer throws a FormatException.
    return self == null ? 0 : (self.value is int ? (int)self.value :
        int.Parse((string)self.value));
  }
  // Coerces your Atom to float
  public static implicit operator float(Atom self) {
    // Accepts a stored float, a stored int, or text. Int values widen to float.
    return self == null ? 0 : (self.value is float ? (float)self.value :
        (self.value is int ? (int)self.value : 
            float.Parse((string)self.value)));
  }
  // Coerces your Atom to double
  public static implicit operator double(Atom self) {
    return self == null ? 0 : (self.value is double ? (double)self.value :
        (self.value is float ? (float)self.value :
            (self.value is int ? (int)self.value :
                double.Parse((string)self.value))));

  }
  // Coerces your Atom to string
  public static implicit operator string(Atom self) {
    // Lists are written back out in the text format through AsString, so a nested value
    // round-trips as text. A vector's floats are written apart by spaces, as Util writes vectors.
    return self == null ? string.Empty : (self.value is string ?
        (string)self.value :
            (self.value is List<Atom> ? self.AsString() : (self.value is List<float> ?
                string.Join(" ", (List<float>)self.value) : self.value?.ToString() ?? string.Empty)));
  }

  // Coerces your Atom to Vector2
  public static implicit operator Vector2(Atom self) {
    // These locals are read only for the matching value type; a null self gives defaults here, and
    // zero below.
    float i = self?.value is int ? (int)self : 0f;
    float f = self?.value is float ? (float)self : 0f;
    float d = self?.value is double ? (float)self : 0f;
    var li = self?.value as List<int>;
    var lf = self?.value as List<float>;
    var ld = self?.value as List<double>;

    // A single number fills both axes, for example 5 becomes (5, 5). A one-element list repeats
    // its element the same way, and two or more elements use the first two.
    return self == null ? Vector2.zero :
        (self.value is int ? new Vector2(i, i) :
            (self.value is float ? new Vector2(f, f) :
                (self.value is double ? new Vector2(d, d) :
                    (self.value is List<int> ? (li.Count >= 2 ? 
                        new Vector2((float)li[0], (float)li[1]) : li.Count >= 1 ? 
                            new Vector2((float)li[0], (float)li[0]) : 
                                Vector2.zero) :
                        (self.value is List<float> ? (lf.Count >= 2 ?
                            new Vector2(lf[0], lf[1]) : lf.Count >= 1 ? 
                                new Vector2(lf[0], lf[0]) : Vector2.zero ) :
                            (self.value is List<double> ? (ld.Count >= 2 ? 
                                new Vector2((float)ld[0], (float)ld[1]) : ld.Count >= 1 ? 
                                    new Vector2((float)ld[0], (float)ld[0]) : 
                                        Vector2.zero) : 
                                Vector2.zero))))));

  }

  // Coerces your Atom to Vector3
  public static implicit operator Vector3(Atom self) {
    float i = self?.value is int ? (int)self : 0f;
    float f = self?.value is float ? (float)self : 0f;
    float d = self?.value is double ? (float)self : 0f;
    var li = self?.value as List<int>;
    var lf = self?.value as List<float>;
    var ld = self?.value as List<double>;

    // Follows the Vector2 rules, with z set to 0 whenever fewer than three elements are given. For
    // example, [3, 4] becomes (3, 4, 0).
    return self == null ? Vector3.zero :
        (self.value is int ? new Vector3(i, i, 0f) :
            (self.value is float ? new Vector3(f, f, 0f) :
                (self.value is double ? new Vector3(d, d, 0f) :
                    (self.value is List<int> ? (li.Count >= 3 ? 
                        new Vector3((float)li[0], (float)li[1], (float)li[2]) :
                        (li.Count >= 2 ? 
                            new Vector3((float)li[0], (float)li[1], 0f) :
                            (li.Count >= 1 ? 
                                new Vector3((float)li[0], (float)li[0], 0f) :
                                    Vector3.zero))) :
                        (self.value is List<float> ? (lf.Count >= 3 ?
                            new Vector3(lf[0], lf[1], lf[2]) :
                            (lf.Count >= 2 ?
                                new Vector3(lf[0], lf[1], 0f) :
                                    (lf.Count >= 1 ? 
                                        new Vector3(lf[0], lf[0], 0f) :
                                            Vector3.zero))) :
                            (self.value is List<double> ? (ld.Count >= 3 ? 
                                new Vector3((float)ld[0], (float)ld[1], (float)ld[2]) : 
                                    (ld.Count >= 2 ?
                                        new Vector3((float)ld[0], (float)ld[1], 0f) :
                                            (ld.Count >= 1 ? 
                                                new Vector3((float)ld[0], (float)ld[0], 0f) : 
                                                    Vector3.zero))) : 
                                Vector3.zero))))));


  }

  // Coerces your Atom to List<Atom>
  public static implicit operator List<Atom>(Atom self) {
    // A null atom gives a new empty list. An atom that is not a list gives null, through AsList.
    return self == null ? new List<Atom>() : self.AsList;
  }

  // Coerces your Atom to List<object>
  public static implicit operator List<object>(Atom self) {
    return self == null ? new List<object>() : self.ToList<object>();
  }
  // Coerces your Atom to List<bool>
  public static implicit operator List<bool>(Atom self) {
    return self == null ? new List<bool>() : self.ToList<bool>();
  }

  // Coerces your Atom to List<int>
  public static implicit operator List<int>(Atom self) {
    return self == null ? new List<int>() : self.ToList<int>();
  }

  // Coerces your Atom to List<float>
  public static implicit operator List<float>(Atom self) {
    return self == null ? new List<float>() : self.ToList<float>();
  }

  // Coerces your Atom to List<double>
  public static implicit operator List<double>(Atom self) {
    return self == null ? new List<double>() : self.ToList<double>();
  }

  // Coerces your Atom to List<string>
  public static implicit operator List<string>(Atom self) {
    return self == null ? new List<string>() : self.ToList<string>();
  }

  // Coerces your Atom to Dictionary<string, Atom>
  public static implicit operator Dictionary<string, Atom>(Atom self) {
    return self == null ? new Dictionary<string, Atom>() :
        self.ToDictionary<Atom>();
  }

  // Coerces your Atom to Dictionary<string, object>
  public static implicit operator Dictionary<string, object>(Atom self) {
    return self == null ? new Dictionary<string, object>() :
        self.ToDictionary<object>();
  }

  // Coerces your Atom to Dictionary<string, bool>
  public static implicit operator Dictionary<string, bool>(Atom self) {
    return self == null ? new Dictionary<string, bool>() :
        self.ToDictionary<bool>();
  }

  // Coerces your Atom to Dictionary<string, int>
  public static implicit operator Dictionary<string, int>(Atom self) {
    return self == null ? new Dictionary<string, int>() :
        self.ToDictionary<int>();
  }

  // Coerces your Atom to Dictionary<string, float>
  public static implicit operator Dictionary<string, float>(Atom self) {
    return self == null ? new Dictionary<string, float>() :
        self.ToDictionary<float>();
  }

  // Coerces your Atom to Dictionary<string, double>
  public static implicit operator Dictionary<string, double>(Atom self) {
    return self == null ? new Dictionary<string, double>() :
        self.ToDictionary<double>();
  }

  // Coerces your Atom to Dictionary<string, string>
  public static implicit operator Dictionary<string, string>(Atom self) {
    return self == null ? new Dictionary<string, string>() :
        self.ToDictionary<string>();
  }

}
