using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Audio;
using RALNOFEN.Audio.Synthesis;
using UnityEngine;

namespace ACT
{
    // The ACT stimuli module: the story, the word pairs and the Boston naming pictures. It ships with the program as
    // the resource ACT/ACTLibrary:
    //  { "SpeechSecondsPerWord": seconds of speech per word,
    //    "Story": the story's text,
    //    "WordPairs": [ [first word's audio name, second word's audio name], ... ],
    //    "WordPairOrders": [ { "Name": ..., "Training": [pair indices], "Recall": [pair indices] }, ... ],
    //    "BostonImageSets": [ { "Name": ..., "Images": [picture names], "NewImages": [picture names] }, ... ] }
    // Audio names are "<number>-<word>"; a picture is the resource ACT/BostonImages/<folder>/<number>-<word>.
    // The speech is generated as silence of the length the words would take to say.
    public static class ACTLibrary
    {
        private const string ResourcePath = "ACT/ACTLibrary";
        private const string ImagesPath = "ACT/BostonImages/";
        // The rate of SilenceStream
        private const int SamplingRate = 44100;

        private static JsonObject data;
        private static IBGCStream story;

        public static bool IsAvailable => Data != null;

        // The module ships with the program: there is nothing to fetch, only to check that it is there
        public static Task Download()
        {
            if (Data == null)
            {
                throw new FileNotFoundException($"The ACT stimuli (resource {ResourcePath}) are missing from this build.");
            }
            return Task.CompletedTask;
        }

        public static bool NeedInitializeStory => story == null;

        // Generates the story's audio; it is ready when the task ends
        public static Task InitializeStoryAsync()
        {
            if (story == null && Data != null)
            {
                string text = Data["Story"].AsString ?? "";
                int wordCount = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length;
                story = Speech(wordCount);
            }
            return Task.CompletedTask;
        }

        // The story's audio once InitializeStoryAsync has run, else null
        internal static IBGCStream Story => story;

        public static List<string> GetWordPairOrderNames()
        {
            return Names(Data?["WordPairOrders"].AsJsonArray);
        }

        // The index of the named word pair order; an empty name is the first order, an unknown one -1
        public static int GetWordPairOrderIndex(string wordPairOrder)
        {
            return IndexOf(GetWordPairOrderNames(), wordPairOrder, "word pair order");
        }

        // The pairs to learn, in the order's training order: each word's audio
        public static IEnumerable<(RALNOFENStreamInfo word1, RALNOFENStreamInfo word2)> GetTrainingWordPairs(int orderIndex)
        {
            foreach (JsonArray pair in Pairs(orderIndex, "Training"))
            {
                yield return (WordSpeech(pair[0].AsString), WordSpeech(pair[1].AsString));
            }
        }

        // The pairs to recall, in the order's recall order: the first word's audio and the name of the second
        public static IEnumerable<(RALNOFENStreamInfo word, string expected)> GetRecallWords(int orderIndex)
        {
            foreach (JsonArray pair in Pairs(orderIndex, "Recall"))
            {
                yield return (WordSpeech(pair[0].AsString), pair[1].AsString);
            }
        }

        public static List<string> GetBostonSetNames()
        {
            return Names(Data?["BostonImageSets"].AsJsonArray);
        }

        // The index of the named image set; an empty name is the first set, an unknown one -1
        public static int GetBostonSetIndex(string imageSet)
        {
            return IndexOf(GetBostonSetNames(), imageSet, "Boston image set");
        }

        // The pictures of the set, in order: its new pictures, or its original ones
        public static IEnumerable<Texture2D> GetBostonImages(int setIndex, bool useNewImages)
        {
            JsonObject set = Element(Data?["BostonImageSets"].AsJsonArray, setIndex);
            JsonArray names = set?[useNewImages ? "NewImages" : "Images"].AsJsonArray ?? new JsonArray();
            foreach (JsonValue name in names)
            {
                Texture2D image = Resources.Load<Texture2D>(ImagesPath + name.AsString);
                if (image == null)
                {
                    Debug.LogError($"Missing Boston image \"{name.AsString}\".");
                    continue;
                }
                yield return image;
            }
        }

        private static JsonObject Data
        {
            get
            {
                if (data == null)
                {
                    TextAsset asset = Resources.Load<TextAsset>(ResourcePath);
                    string text = asset != null ? asset.text : null;
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        data = JsonReader.Parse(text).AsJsonObject;
                    }
                }
                return data;
            }
        }

        private static IEnumerable<JsonArray> Pairs(int orderIndex, string part)
        {
            JsonArray pairs = Data?["WordPairs"].AsJsonArray;
            JsonObject order = Element(Data?["WordPairOrders"].AsJsonArray, orderIndex);
            JsonArray indices = order?[part].AsJsonArray;
            if (pairs == null || indices == null)
            {
                Debug.LogError($"The ACT library has no word pair order {orderIndex}.");
                yield break;
            }
            foreach (JsonValue index in indices)
            {
                yield return pairs[index.AsInteger].AsJsonArray;
            }
        }

        private static RALNOFENStreamInfo WordSpeech(string name)
        {
            return new RALNOFENStreamInfo { stream = Speech(1), filename = name };
        }

        private static IBGCStream Speech(int wordCount)
        {
            double seconds = wordCount * Data["SpeechSecondsPerWord"].AsNumber;
            return new SilenceStream(1, (int)(seconds * SamplingRate));
        }

        private static JsonObject Element(JsonArray array, int index)
        {
            return array != null && index >= 0 && index < array.Count ? array[index].AsJsonObject : null;
        }

        private static List<string> Names(JsonArray array)
        {
            return array == null ? new List<string>() : array.Select(item => item.AsJsonObject["Name"].AsString).ToList();
        }

        private static int IndexOf(List<string> names, string name, string what)
        {
            if (string.IsNullOrEmpty(name))
            {
                return names.Count > 0 ? 0 : -1;
            }
            int index = names.IndexOf(name);
            if (index < 0)
            {
                Debug.LogError($"Unknown {what} \"{name}\".");
            }
            return index;
        }
    }
}
