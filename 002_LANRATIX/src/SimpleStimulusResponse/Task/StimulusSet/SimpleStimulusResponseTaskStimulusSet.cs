/*
 * Holds two parallel five-entry lists, colors and their names. Returns the entry at an index, or a
 * fallback (magenta, "missing") when the list is absent or the index is past its end.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SimpleStimulusResponse.Task.StimulusSet
{
    public class SimpleStimulusResponseTaskStimulusSet
    {
        private string _defaultLabel = "missing";
        private Color _defaultColor = Color.magenta;
        private List<Color> _colors;
        private List<string> _labels;

        public SimpleStimulusResponseTaskStimulusSet()
        {
            _colors = CreateColors();
            _labels = CreateLabels();
        }

        public Color ColorAt(int index)
        {
            if (_colors == null) 
            {
                return _defaultColor;
            }
            else 
            {
                // Only the upper end is checked: index 5 or more returns magenta, and index 0
                // returns blue.
                if (index >= _colors.Count)
                    return _defaultColor;
                else
                    return _colors[index];
            }
        }

        public string LabelAt(int index)
        {
            if (_labels == null)
            {
                return _defaultLabel;
            }
            else
            {
                // Index 2 gives "green", and index 7 gives "missing".
                if (index >= _labels.Count)
                    return _defaultLabel;
                else
                    return _labels[index];
            }
            
        }

        /// <summary>
        /// Order must stay in step with CreateLabels, since the same index picks a color and its
        /// label.
        /// </summary>
        private List<Color> CreateColors()
        {
            return new List<Color>
            {
                Color.blue,
                Color.red,
                Color.green,
                Color.white,
                Color.black
            };
        }

        private List<string> CreateLabels()
        {
            return new List<string>
            {
                "blue",
                "red",
                "green",
                "white",
                "black"
            };
        }
    }    
}
