/*
 * Stand-in for the C and C++ runtime parts of the module's native half: _cexit, and the
 * destructors of the STL values the module frees. std::string and the VDF object's unordered
 * maps are destroyed by libstdc++. The other STL values (hd/he storage, hk, hq, lk, mb, nh, lg,
 * _Container_base12, _Iterator_base12, _Ref_count_base) do not reveal their layout, and the
 * managed code never builds one, so their destructors have nothing to release.
 */
#include <cstdio>
#include <memory>
#include <string>
#include <unordered_map>

namespace {
struct vdf_object;
using attribute_map = std::unordered_map<std::string, std::string>;
using children_map = std::unordered_map<std::string, std::shared_ptr<vdf_object>>;
}

extern "C" {

void _cexit(void)
{
	std::fflush(nullptr);
}

void DestroyNativeString(std::string *s)
{
	s->~basic_string();
}

void DestroyElValue(attribute_map *map)
{
	map->~attribute_map();
}

void DestroyEoValue(children_map *map)
{
	map->~children_map();
}

void DestroyHdStorage(void *) {}
void DestroyHeStorage(void *) {}
void DestroyHkValue(void *) {}
void DestroyHqValue(void *) {}
void DestroyLkValue(void *) {}
void DestroyMbValue(void *) {}
void DestroyNhValue(void *) {}
void DestroyLgValue(void *) {}
void DestroyContainerBase(void *) {}
void DestroyIteratorBase(void *) {}
void DestroyRefCountBase(void *) {}

}
