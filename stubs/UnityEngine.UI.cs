// A stand-in for Unity's UI module: AIBehaviour only names its namespace.
namespace UnityEngine.UI;
