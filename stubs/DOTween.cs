// Stand-in for the store's tween library: src/ only names its namespace.
namespace DG.Tweening { }
