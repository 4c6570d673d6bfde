// Stand-in for the namespace strange.extensions.reflection.api, which TrackFunnelCommand names in a using
// (the framework's reflection api itself lives in strange.extensions.reflector.api). No type is needed in it.
namespace strange.extensions.reflection.api
{
}
