using System;
using System.Collections.Generic;
using LightJson;
using LightJson.Serialization;
using UnityEngine;

namespace ACT.WordList
{
    // The fixed word lists, read from the resource ACT/WordLists:
    //  { "Words": [the words to learn],
    //    "WordOrders": { "<WordOrderType>": [the words to learn in that order], ... },
    //    "RecognitionWordOrders": { "<RecognitionWordOrderType>": [the words to learn among others, in that order], ... } }
    public static class WordListPicker
    {
        private const string ResourcePath = "ACT/WordLists";

        private static JsonObject data;

        private static JsonObject Data
        {
            get
            {
                if (data == null)
                {
                    TextAsset asset = Resources.Load<TextAsset>(ResourcePath);
                    string text = asset != null ? asset.text : null;
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        Debug.LogError($"The word lists (resource {ResourcePath}) are missing.");
                        return new JsonObject();
                    }
                    data = JsonReader.Parse(text).AsJsonObject ?? new JsonObject();
                }
                return data;
            }
        }

        public static List<string> GetWordList(WordOrderType wordOrder)
        {
            return ReadWords(Data["WordOrders"].AsJsonObject, wordOrder.ToString());
        }

        public static List<string> GetRecognitionWordList(RecognitionWordOrderType wordOrder)
        {
            return ReadWords(Data["RecognitionWordOrders"].AsJsonObject, wordOrder.ToString());
        }

        // Whether the word is one of the words to learn (the right answer to "was it in the list?" is yes)
        public static bool IsFixedWord(string word)
        {
            JsonArray words = Data["Words"].AsJsonArray;
            if (words == null || word == null)
            {
                return false;
            }
            foreach (JsonValue fixedWord in words)
            {
                if (string.Equals(fixedWord.AsString, word.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private static List<string> ReadWords(JsonObject orders, string orderName)
        {
            var words = new List<string>();
            JsonArray list = orders != null ? orders[orderName].AsJsonArray : null;
            if (list == null)
            {
                Debug.LogError($"The word lists have no order \"{orderName}\".");
                return words;
            }
            foreach (JsonValue word in list)
            {
                words.Add(word.AsString);
            }
            return words;
        }
    }
}
