/*
 * Stand-in for kernel32's GetVolumeInformation, which this system lacks: the volume serial is the
 * id of the file system that holds the path, a drive letter standing for /. GetProcessorId gives
 * the processor id as WMI's Win32_Processor does, from CPUID leaf 1.
 */
#include <cpuid.h>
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
	unsigned eax = 0, ebx = 0, ecx = 0, edx = 0;

	__get_cpuid(1, &eax, &ebx, &ecx, &edx);
	sprintf(id, "%08X%08X", edx, eax);
}
