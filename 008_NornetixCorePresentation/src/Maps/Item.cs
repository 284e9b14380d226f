/*
 * A leaf of the map tree that carries positional indexes, optional progress summaries, an offline
 * flag and a lazily created bag of named properties.
 */
using System.Collections.Generic;
using Nornetix.Core.Presentation.PassPeak;

namespace Nornetix.Core.Presentation.Maps;

public class Item : ObservableObject
{
        private Dictionary<string, object> _properties;

        public int SectionIndex { get; internal set; }

        public int ChapterIndex { get; internal set; }

        public int ItemIndex { get; internal set; }

        public string Id { get; internal set; }

        public string Title { get; internal set; }

        public bool HasMedicalKnowledge => MedicalKnowledge != null;

        public MedicalKnowledge MedicalKnowledge { get; internal set; }

        public bool HasPatientCare => PatientCare != null;

        public PatientCare PatientCare { get; internal set; }
        
        public bool IsAvailableWhenOffline { get; internal set; }


        /// <summary>
        /// Returns default when nothing has been stored or the name is missing; a stored value of
        /// another type makes the cast throw.
        /// </summary>
        public T GetProperty<T>(string name)
        {
            if (_properties == null)
            {
                return default;
            }

            return _properties.TryGetValue(name, out var value) ? (T)value : default;
        }

        public void SetProperty<T>(string name, T value)
        {
            // The bag is created on first write, so items that never set a property carry no
            // dictionary.
            _properties ??= new Dictionary<string, object>();
            _properties[name] = value;
        }

        public static Item CreateEmptyItemFromTitle(string title)
        {
            return new Item { Title = title };
        }
}
