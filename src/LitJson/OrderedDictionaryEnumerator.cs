/*
 * Adapts an enumerator of string-to-JsonData pairs to the non-generic IDictionaryEnumerator. Each
 * accessor reads the wrapped enumerator's current pair. MoveNext and Reset are passed straight
 * through.
 */
using System.Collections;
using System.Collections.Generic;

namespace LitJson
{
  internal class OrderedDictionaryEnumerator : IDictionaryEnumerator
  {
    IEnumerator<KeyValuePair<string, JsonData>> list_enumerator;

    public OrderedDictionaryEnumerator(IEnumerator<KeyValuePair<string, JsonData>> enumerator) 
    {
      list_enumerator = enumerator;
    }
    public object Current 
    {
      // The non-generic Current is the boxed DictionaryEntry, not the key or the value.
      get { return Entry; }
    }
    public DictionaryEntry Entry 
    {
      get 
      {
        KeyValuePair<string, JsonData> curr = list_enumerator.Current;
        return new DictionaryEntry(curr.Key, curr.Value);
      }
    }
    public object Key 
    {
      get { return list_enumerator.Current.Key; }
    }

    public object Value 
    {
      get { return list_enumerator.Current.Value; }
    }

    public bool MoveNext() 
    {
      return list_enumerator.MoveNext();
    }
    public void Reset() 
    {
      list_enumerator.Reset();
    }
  }
}
