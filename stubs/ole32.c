/* Stand-in for Windows' ole32.dll (COM activation), which doesn't exist here: CoCreateInstance, as Mono
 * calls it for an object of a ComImport type, such as Type.GetTypeFromCLSID gives. It creates the
 * managed class, in the assemblies loaded, whose Guid attribute is the CLSID asked for, and returns
 * its IUnknown (Marshal.GetIUnknownForObject). Mono's embedding API comes from the mono executable.
 * Built into libole32.so, which Mono finds through LD_LIBRARY_PATH. */
#include <stdint.h>
#include <stdio.h>
#include <strings.h>
#include <mono/metadata/appdomain.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/attrdefs.h>
#include <mono/metadata/class.h>
#include <mono/metadata/image.h>
#include <mono/metadata/object.h>
#include <mono/metadata/reflection.h>
#include <mono/metadata/tokentype.h>

#define REGDB_E_CLASSNOTREG 0x80040154u

/* Exported by the mono executable, not declared in its headers: the calls below run inside a P/Invoke,
 * where the thread is in GC-safe mode, and Mono aborts when they then block on a runtime lock. */
void *mono_threads_enter_gc_unsafe_region(void **stackdata);
void mono_threads_exit_gc_unsafe_region(void *cookie, void **stackdata);

typedef struct { uint32_t data1; uint16_t data2, data3; uint8_t data4[8]; } GUID;
typedef struct { char clsid[37]; MonoClass *guid_attribute, *found; } Search;

static void find_class(void *assembly, void *user_data)
{
    Search *search = user_data;
    MonoImage *image = mono_assembly_get_image(assembly);
    int rows = mono_image_get_table_rows(image, MONO_TABLE_TYPEDEF);
    for (int row = 1; row <= rows && !search->found; row++) {
        MonoClass *klass = mono_class_get(image, MONO_TOKEN_TYPE_DEF | row);
        if (!klass || mono_class_get_flags(klass) & (MONO_TYPE_ATTR_INTERFACE | MONO_TYPE_ATTR_IMPORT))
            continue;
        MonoCustomAttrInfo *attrs = mono_custom_attrs_from_class(klass);
        if (!attrs)
            continue;
        MonoObject *guid = mono_custom_attrs_get_attr(attrs, search->guid_attribute);
        if (guid) {
            MonoProperty *value = mono_class_get_property_from_name(search->guid_attribute, "Value");
            char *text = mono_string_to_utf8((MonoString *)mono_property_get_value(value, guid, NULL, NULL));
            if (strcasecmp(text, search->clsid) == 0)
                search->found = klass;
            mono_free(text);
        }
        mono_custom_attrs_free(attrs);
    }
}

uint32_t CoCreateInstance(const GUID *clsid, void *outer, uint32_t context, const GUID *iid, void **object)
{
    void *stackdata;
    void *cookie = mono_threads_enter_gc_unsafe_region(&stackdata);
    Search search = { .found = NULL };
    snprintf(search.clsid, sizeof search.clsid, "%08X-%04X-%04X-%02X%02X-%02X%02X%02X%02X%02X%02X",
             clsid->data1, clsid->data2, clsid->data3, clsid->data4[0], clsid->data4[1], clsid->data4[2],
             clsid->data4[3], clsid->data4[4], clsid->data4[5], clsid->data4[6], clsid->data4[7]);
    search.guid_attribute = mono_class_from_name(mono_get_corlib(), "System.Runtime.InteropServices", "GuidAttribute");
    mono_assembly_foreach(find_class, &search);
    *object = NULL;
    if (!search.found) {
        mono_threads_exit_gc_unsafe_region(cookie, &stackdata);
        return REGDB_E_CLASSNOTREG;
    }

    MonoObject *instance = mono_object_new(mono_domain_get(), search.found);
    mono_runtime_object_init(instance);
    MonoClass *marshal = mono_class_from_name(mono_get_corlib(), "System.Runtime.InteropServices", "Marshal");
    void *args[] = { instance };
    MonoObject *unknown = mono_runtime_invoke(
        mono_class_get_method_from_name(marshal, "GetIUnknownForObject", 1), NULL, args, NULL);
    *object = *(void **)mono_object_unbox(unknown);
    mono_threads_exit_gc_unsafe_region(cookie, &stackdata);
    return 0;
}
