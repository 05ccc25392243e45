/*
 * Stand-in for kernel32's GetVolumeInformation, which this system lacks: the volume serial is the
 * id of the file system that holds the path, a drive letter standing for /. GetProcessorId gives
 * the processor id as WMI's Win32_Processor does: on x86 from CPUID leaf 1, elsewhere from the id
 * that the system gives for the first processor (arm64's MIDR, else /proc/cpuinfo), as 16 hex digits.
 */
#if defined(__x86_64__) || defined(__i386__)
#include <cpuid.h>
#endif
#include <stdio.h>
#include <sys/statvfs.h>

long GetVolumeInformation(const char *path, char *volumeName, unsigned volumeNameSize, unsigned *serial,
	unsigned *maxComponentLength, unsigned *fileSystemFlags, char *fileSystemName, unsigned fileSystemNameSize)
{
	char unixPath[4096];
	struct statvfs fs;

	if (path[0] && path[1] == ':')
		path += 2;
	snprintf(unixPath, sizeof unixPath, "/%s", path);
	for (char *c = unixPath; *c; c++)
		if (*c == '\\')
			*c = '/';
	if (statvfs(unixPath, &fs) != 0)
		return 0;
	*serial = (unsigned)(fs.f_fsid ^ (fs.f_fsid >> 32));
	*maxComponentLength = fs.f_namemax;
	*fileSystemFlags = 0;
	if (volumeNameSize)
		volumeName[0] = 0;
	if (fileSystemNameSize)
		fileSystemName[0] = 0;
	return 1;
}

void GetProcessorId(char *id)
{
#if defined(__x86_64__) || defined(__i386__)
	unsigned eax = 0, ebx = 0, ecx = 0, edx = 0;

	__get_cpuid(1, &eax, &ebx, &ecx, &edx);
	sprintf(id, "%08X%08X", edx, eax);
#else
	unsigned long long midr = 0;
	unsigned implementer = 0, part = 0, revision = 0;
	char line[256];
	FILE *f = fopen("/sys/devices/system/cpu/cpu0/regs/identification/midr_el1", "r");

	if (f) {
		if (fscanf(f, "%llx", &midr) != 1)
			midr = 0;
		fclose(f);
	} else if ((f = fopen("/proc/cpuinfo", "r"))) {
		while (fgets(line, sizeof line, f) && sscanf(line, "CPU revision : %u", &revision) != 1)
			if (sscanf(line, "CPU implementer : %x", &implementer) != 1)
				sscanf(line, "CPU part : %x", &part);
		fclose(f);
		midr = (unsigned long long)implementer << 24 | part << 4 | revision;
	}
	sprintf(id, "%016llX", midr);
#endif
}
