// Stand-in for Unity's post-processing volumes (UnityEngine.Rendering, URP's ColorAdjustments and Vignette): settings kept, nothing rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class Volume : MonoBehaviour
    {
        private VolumeProfile _profile;
        public VolumeProfile profile => _profile ?? (_profile = new VolumeProfile());
    }

    public class VolumeProfile : ScriptableObject
    {
        private readonly List<VolumeComponent> components = new List<VolumeComponent>();

        // The profile asset is missing art: this placeholder holds an override of every kind asked for.
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (VolumeComponent c in components)
                if (c is T t) { component = t; return true; }
            component = Activator.CreateInstance<T>();
            components.Add(component);
            return true;
        }
    }

    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;
    }

    public class VolumeParameter<T>
    {
        private T _value;
        public virtual T value { get => _value; set => _value = value; }
    }

    public class FloatParameter : VolumeParameter<float>
    {
        public FloatParameter(float value) => this.value = value;
    }

    public class ClampedFloatParameter : FloatParameter
    {
        private readonly float min, max;

        public ClampedFloatParameter(float value, float min, float max) : base(value)
        {
            this.min = min;
            this.max = max;
            this.value = value;
        }

        public override float value { get => base.value; set => base.value = max > min ? Mathf.Clamp(value, min, max) : value; }
    }

    public class ColorParameter : VolumeParameter<Color>
    {
        public ColorParameter(Color value) => this.value = value;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class ColorAdjustments : VolumeComponent
    {
        public FloatParameter postExposure = new FloatParameter(0f);
    }

    public class Vignette : VolumeComponent
    {
        public ColorParameter color = new ColorParameter(Color.black);
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f, 0f, 1f);
    }
}
