/*
 * Serializable pair of string key and value with plain accessors; DemoEx logs both fields when the
 * remote-config event fires.
 */
using UnityEngine;

namespace ZALDATO{
    [System.Serializable]
    public class Bonus {

        public string key;
        public string value;

        public void SetKey(string key_){this.key = key_;}

        public string GetKey(){ return key; }

        public void SetValue(string value_){this.value = value_; }
        
        public string GetValue() { return value; }
    }
}
