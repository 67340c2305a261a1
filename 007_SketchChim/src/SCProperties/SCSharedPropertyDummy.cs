using Newtonsoft.Json;
using SketchChim.SCEngine;

namespace SketchChim.SCProperties
{
}
